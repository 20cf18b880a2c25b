// Stand-in for the Prime31 plug-in's AbstractManager, the base of the plug-in's managers.
using UnityEngine;

namespace Prime31
{
	public class AbstractManager : MonoBehaviour
	{
		public void OnDestroy()
		{
			Debug.Log( GetType().Name + " destroyed" );
		}
	}
}
