// Stand-in for Unity's Behaviour (UnityEngine): a component that can be enabled and disabled.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
				{
					return;
				}
				isEnabled = value;
				if (owner != null)
				{
					Engine.Refresh(owner);
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return isEnabled && owner.activeInHierarchy; }
		}
	}
}
