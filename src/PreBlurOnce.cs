/*
 * One-shot blur of the highlight camera's image, added by UICameraEffect. Rendering is not done
 * here; the component only records whether the blur fades in.
 */
using UnityEngine;

public class PreBlurOnce : MonoBehaviour
{
    public bool TweenBlur;
}
