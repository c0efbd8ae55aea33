// Stand-in for the apptutti SDK's exit dialog (not rebuilt): it answers as a player who confirms.
using UnityEngine;

namespace com.apptutti.ad
{
	public class SuperSDK
	{
		static SuperSDK instance = new SuperSDK();
		public static SuperSDK getInstance() => instance;

		public void exit(string objectName)
		{
			GameObject go = GameObject.Find(objectName);
			if (go != null) go.SendMessage("onGarbeNixExitComplete");
		}
	}
}
