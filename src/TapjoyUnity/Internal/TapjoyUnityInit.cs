using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using TapjoyUnity;
using TapjoyUnity.Internal.UnityCompat;

namespace TapjoyUnity.Internal
{
	/// <summary>
	/// Sets up all of the initial conditions of the Unity Plugin.
	/// </summary>
	public sealed class TapjoyUnityInit : MonoBehaviour
	{
		/// <summary>
		/// Has the Awake method already registered the callbacks?
		/// </summary>
		private static bool initialized;

		/// <summary>
		/// Implement Unity's Awake method. The first time it runs, the Scene Manager
		/// callbacks and the scene helper functions are handed to UnityDependency.
		/// </summary>
		private void Awake()
		{
			// The static flag makes later TapjoyUnityInit instances skip setup, so scene events
			// are never forwarded twice.
			if (!initialized)
			{
				// Initialize marshal delegates
				initialized = true;
				ApiBindingAndroid.Install();

				// UnityEvent<Scene, Scene>.
        		UnityAction<Scene, Scene> oldSceneCb =
        		(oldScene, newScene) =>
        		{
        			UnityDependency.OnActiveSceneChanged(Wrap(oldScene), Wrap(newScene));
        		};

				// This class never unsubscribes these handlers, so they stay attached for the rest
				// of the run.
				SceneManager.activeSceneChanged += oldSceneCb;

				// UnityEvent<Scene,LoadSceneMode>
		 	    UnityAction<Scene, LoadSceneMode> newSceneCb =
        		(scene, mode) =>
        		{
        			// LoadSceneMode is passed as its int value: Single is 0 and Additive is 1.
        			UnityDependency.OnSceneLoaded(Wrap(scene), (int) mode);
        		};

				SceneManager.sceneLoaded += newSceneCb;
			
				// UnityEvent<Scene>
				UnityAction<Scene> oldLevelCb =
        		scene =>
        		{
        			UnityDependency.OnSceneUnloaded(Wrap(scene));
        		};

        		SceneManager.sceneUnloaded += oldLevelCb;

        		TapjoyFunc<int> getSceneCount =
        		() =>
        		{
        			return SceneManager.sceneCount;
        		};

        		// The count is read through this delegate on each call, so it is never a cached
        		// value.
        		UnityDependency.sceneCount = getSceneCount;

        		TapjoyFunc<SceneCompat> getActiveScene =
        		() =>
        		{
        			return Wrap(SceneManager.GetActiveScene());
        		};

        		UnityDependency.GetActiveScene = getActiveScene;

        		TapjoyFunc<int, SceneCompat> getSceneAt =
        		(index) =>
        		{
        			return Wrap(SceneManager.GetSceneAt(index));
        		};

        		UnityDependency.GetSceneAt = getSceneAt;

        		TapjoyFunc<System.Object,String> toJSON =
        		(obj) =>
        		{
        			// JsonUtility serializes only the fields of obj that Unity can serialize.
        			return JsonUtility.ToJson(obj);
        		};
        		UnityDependency.ToJson = toJSON;
			}
		}

		/// <summary>
		/// Wraps a Scene from the Scene Manager untilty into our own SceneCompat class.
		/// </summary>
		/// <param name="scene">The scene to wrap.</param>
		/// <returns>A representative SceneCompat in the TapjoyUnity framework.</returns>
		private static SceneCompat Wrap(Scene scene)
		{
			// The scene's property values are read once, at the moment Wrap is called.
			return new SceneCompat(scene, scene.IsValid(), scene.buildIndex, scene.name, scene.path);
		}
	}
} // TapjoyUnity.Internal
