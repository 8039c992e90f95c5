/*
 * A Button whose colour transitions tint every Graphic under it, including itself, instead of only
 * the target graphic. DoStateTransition maps the selection state to a colour from the button's
 * colour block and multiplies it by colorMultiplier. It then cross-fades every cached child
 * graphic to that colour. Only the ColorTint transition is supported.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MultiImageButton : Button
{
    // Array of all child graphics of the button (including self)
    private Graphic[] m_graphics;

    // Caching of all child graphics of the button (including self)
    protected Graphic[] Graphics
    {
        get
        {
            if (m_graphics == null)
            {
                // The children are collected once on first use, so graphics added later are never
                // tinted.
                m_graphics = transform.GetComponentsInChildren<Graphic>();
            }
            return m_graphics;
        }
    }

    protected override void DoStateTransition(SelectionState state, bool instant)
    {
        Color triggeredColor;
        switch (state)
        {
            case SelectionState.Normal:
                triggeredColor = this.colors.normalColor;
                break;
            case SelectionState.Highlighted:
                triggeredColor = this.colors.highlightedColor;
                break;
            case SelectionState.Pressed:
                triggeredColor = this.colors.pressedColor;
                break;
            case SelectionState.Disabled:
                triggeredColor = this.colors.disabledColor;
                break;
            default:
                // Unknown states fall back to black.
                triggeredColor = Color.black;
                break;
        }

        // The colour is picked first, but nothing is tinted while the object is inactive in the
        // hierarchy.
        if (!gameObject.activeInHierarchy)
            return;

        switch (transition)
        {
            case (UnityEngine.UI.Selectable.Transition.ColorTint):
                ColorTween(triggeredColor * this.colors.colorMultiplier, instant);
                break;

            default:
                // Any transition other than ColorTint throws, so the button must be configured for
                // ColorTint.
                throw new System.NotSupportedException();
        }
    }

    // Method for changing an overall color of the button and all its child graphics
    private void ColorTween(Color targetColor, bool instant)
    {
        // A missing targetGraphic disables the tint for all children, not just the target.
        if (this.targetGraphic == null)
            return; // if no target graphic (e.g. image) can be found then no changes should be done for this button

        foreach (Graphic graphic in Graphics)
        {
            // When instant is set the duration is 0; the fade ignores time scale and also fades
            // alpha.
            graphic.CrossFadeColor(targetColor, instant ? 0f : this.colors.fadeDuration, true, true);
        }
    }
}
