/*
 * Base for constraint components bound to a bone. While enabled, each one registers with the
 * SkeletonUtility found on its own object or a parent, and it unregisters when disabled.
 * Subclasses implement DoUpdate.
 */
using UnityEngine;
using Spine;

namespace Spine.Unity {
	/// <summary>
	/// RequireComponent keeps a SkeletonUtilityBone beside this component for OnEnable to fetch;
	/// ExecuteInEditMode makes the enable and disable hooks run in the editor too.
	/// </summary>
	[RequireComponent(typeof(SkeletonUtilityBone))]
	[ExecuteInEditMode]
	public abstract class SkeletonUtilityConstraint : MonoBehaviour {
		protected SkeletonUtilityBone utilBone;
		protected SkeletonUtility skeletonUtility;

		public abstract void DoUpdate ();

		/// <summary>
		/// Overrides must call base.OnEnable, or utilBone and skeletonUtility stay unset and the
		/// constraint is never registered.
		/// </summary>
		protected virtual void OnEnable () {
			utilBone = GetComponent<SkeletonUtilityBone>();
			skeletonUtility = transform.GetComponentInParent<SkeletonUtility>();
			skeletonUtility.RegisterConstraint(this);
		}

		/// <summary>
		/// Uses the skeletonUtility cached in OnEnable; overrides must call base so the
		/// registration is removed.
		/// </summary>
		protected virtual void OnDisable () {
			skeletonUtility.UnregisterConstraint(this);
		}
	}
}
