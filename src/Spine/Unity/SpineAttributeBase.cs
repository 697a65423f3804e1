using System;
using UnityEngine;
using Spine;

namespace Spine.Unity {
	/// <summary>Base class of Spine attributes for the Inspector.</summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public abstract class SpineAttributeBase : PropertyAttribute {
		/// <summary>Optional field name that points to target info (and in contrast to data info).</summary>
		public string dataField = string.Empty;
		/// <summary> Optional filter for skin placeholders.</summary>
		public string startsWith = string.Empty;
		/// <summary>Show the 'None' option.</summary>
		public bool includeNone = true;
	}
}
