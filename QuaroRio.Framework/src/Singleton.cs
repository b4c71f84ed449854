// @description:
// C# singleton base implementation.

namespace QuaroRio{
public abstract class Singleton<T> where T : new(){
	private static T singleton;
	public static T Instance{
		get{
			// Both properties share one field, so whichever is read first creates the instance
			// with new T(), and later reads of either return that same object.
			if (singleton == null){
				singleton = new T();
			}
			return singleton;
		}
	}
	public static T instance{
		get{
			if (singleton == null){
				singleton = new T();
			}
			return singleton;
		}
	}
	protected Singleton(){
	}
}//Singleton
}//QuaroRio
