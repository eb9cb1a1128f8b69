// Stand-in for the standard assets' image-effect base class
// (UnityStandardAssets.ImageEffects.PostEffectsBase). Nothing is drawn here, so every effect counts
// as supported and a material is made for any given shader.
using System;
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class PostEffectsBase : MonoBehaviour
	{
		protected bool isSupported = true;

		public virtual bool CheckResources()
		{
			return isSupported;
		}

		protected bool CheckSupport(bool needDepth)
		{
			isSupported = true;
			return true;
		}

		protected Material CheckShaderAndCreateMaterial(Shader s, Material m2Create)
		{
			if (s == null)
				return null;
			if (m2Create != null && m2Create.shader == s)
				return m2Create;
			return new Material(s);
		}

		protected void ReportAutoDisable()
		{
			Console.WriteLine("[ImageEffects] " + GetType().Name + " disabled: not supported");
		}
	}
}
