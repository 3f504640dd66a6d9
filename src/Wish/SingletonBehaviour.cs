/*
 * Instance finds the first scene object of type T, caches it, and searches again while none
 * exists.
 */
using UnityEngine;
using Sirenix.OdinInspector;

namespace Wish
{
	public class SingletonBehaviour<T> : SerializedMonoBehaviour where T : SerializedMonoBehaviour
	{
		private static T _instance;

		public static T Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = FindObjectOfType<T>();
				}

				return _instance;
			}
		}
	}
}
