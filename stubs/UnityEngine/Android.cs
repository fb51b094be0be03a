// Stands in for UnityEngine.AndroidJavaClass/AndroidJavaObject: off Android they fail, as Unity's do.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		internal AndroidJavaObject() { throw NoJava(); }

		internal static Exception NoJava() { return new Exception("JNI: no Java VM; AndroidJavaObject works only on Android"); }

		public T Call<T>(string methodName, params object[] args) { throw NoJava(); }
		public void Call(string methodName, params object[] args) { throw NoJava(); }
		/// <summary>
		/// Empty here; Unity's Dispose releases the reference held on the Java-side object.
		/// </summary>
		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }

		public void CallStatic(string methodName, params object[] args) { throw NoJava(); }
		public T CallStatic<T>(string methodName, params object[] args) { throw NoJava(); }
		public T GetStatic<T>(string methodName) { throw NoJava(); }
	}
}
