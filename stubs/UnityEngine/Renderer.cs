// Stand-ins for Unity's renderers (UnityEngine): they hold materials; nothing is drawn. As in Unity,
// reading .material gives this renderer its own copy of the first material.
using System;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;

		Material[] slots = new Material[] { new Material("Default-Diffuse") };

		[NonSerialized]
		bool ownCopy;

		public Material material
		{
			get
			{
				if (slots.Length == 0)
				{
					return null;
				}
				if (!ownCopy && slots[0] != null)
				{
					slots[0] = new Material(slots[0]);
					slots[0].name = slots[0].name + " (Instance)";
					ownCopy = true;
				}
				return slots[0];
			}
			set
			{
				if (slots.Length == 0)
				{
					slots = new Material[1];
				}
				slots[0] = value;
				ownCopy = true;
			}
		}

		// A copy of the array: changing its elements changes nothing until it is assigned back.
		public Material[] materials
		{
			get { return (Material[])slots.Clone(); }
			set { slots = (Material[])value.Clone(); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;

		public Material()
		{
		}

		public Material(string name)
		{
			this.name = name;
		}

		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			mainTexture = source.mainTexture;
		}
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
	}
}
