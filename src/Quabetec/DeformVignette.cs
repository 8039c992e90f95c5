/*
 * An image effect that, on every rendered frame, pushes the vignette colour, the centre/radius
 * vector and the blur amount into the base class material. It then blits the camera image through
 * that material.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityStandardAssets.ImageEffects;

namespace Quabetec
{
	[ExecuteInEditMode]
	[AddComponentMenu("Image Effects/QuabeTec/DeformVignette")]
	public class DeformVignette : ImageEffectBase
	{
		public Color vignetteColor;

		public Vector4 vignetteCenterRadius;

		[Range(0f, 1f)]
		public float blur = 1f;

		private void OnRenderImage(RenderTexture source, RenderTexture destination)
		{
			base.material.SetColor("_VignetteColor", this.vignetteColor);
			base.material.SetVector("_VignetteCenterRadius", this.vignetteCenterRadius);
			base.material.SetFloat("_Blur", this.blur);
			Graphics.Blit(source, destination, base.material);
		}
	}
}
