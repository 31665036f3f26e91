// Stand-in for UnityEngine's Android bridge (AndroidJavaClass/Object, AndroidJNI): Java calls reach the device of AndroidBridge.
using System;

namespace UnityEngine
{
	public delegate void AndroidJavaRunnable();

#pragma warning disable CS8981
	public struct jvalue
	{
	}

	public class AndroidJavaObject : IDisposable
	{
		public AndroidJavaObject(string className, params object[] args)
		{
		}

		public void Call(string methodName, params object[] args)
		{
			AndroidBridge.Invoke(methodName, args);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			AndroidBridge.Invoke(methodName, args);
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			// Only getSIMOperatorUnity gives a value here; any other name returns default, whereas
			// Unity calls the Java static method.
			return methodName == "getSIMOperatorUnity" ? (T)(object)AndroidBridge.ReportedOperator : default(T);
		}

		public T GetStatic<T>(string fieldName)
		{
			return fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject("android.app.Activity") : default(T);
		}

		public IntPtr GetRawClass()
		{
			// Always zero here, unlike Unity's JNI class reference.
			return IntPtr.Zero;
		}

		public IntPtr GetRawObject()
		{
			return IntPtr.Zero;
		}

		public void Dispose()
		{
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}
	}

	public static class AndroidJNIHelper
	{
		public static IntPtr GetMethodID(IntPtr javaClass, string methodName, string signature)
		{
			return IntPtr.Zero;
		}

		public static jvalue[] CreateJNIArgArray(object[] args)
		{
			return new jvalue[args.Length];
		}
	}

	public static class AndroidJNI
	{
		public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
		{
			return IntPtr.Zero;
		}
	}
}
