/*
 * Gives a subclass T a static Instance that finds an object of type T on first use and caches it,
 * logging an error if none exists.
 */
using UnityEngine;

public class SingletonMonoBehaviour<T> : MonoBehaviour
	where T : MonoBehaviour
{
	private static
	T	instance	= null;
	
	public static T Instance {
		get
		{
			// Unity's overloaded null check also treats a destroyed instance as null, which
			// triggers a new search.
			if( instance == null ) {
				instance = (T)FindObjectOfType( typeof(T) );
				if( instance == null )
					Debug.LogError( typeof(T) +
					               "is nothing" );
			}
			
			return instance;
		}
	}
}
