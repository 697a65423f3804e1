using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using TapjoyUnity;

namespace TapjoyUnity
{
	/// <summary>
	/// This class is an example for developers that would like to attempt
	/// to extend the TapjoyRuntimeCallbacks class.
	/// </summary>
	public class TapjoyCallbacksSample : TapjoyRuntimeCallbacks
	{
		/// <summary>
		/// This method is an example on how developers could extend the functionality
		/// of the TapjoyRuntimeCallbacks class. One example might be to
		/// use this style design to get a UserId from a platform like Fyber and post
		/// that user id to Tapjoy.
		/// </summary>
		/// <returns>The UserId for Fyber platform and this is currently the empty string.</returns>
		public override string GetFyberUserId()
		{
			// Always an empty string here; a subclass that links another platform returns that
			// platform's user id instead.
			return String.Empty;
		}
	}
} // TapjoyUnity
