/*
 * Property attribute that keeps one string, atlasAssetField, set through its optional constructor
 * argument.
 */
using UnityEngine;

namespace Spine.Unity {

	public class SpineAtlasRegion : PropertyAttribute {
		public string atlasAssetField;

		public SpineAtlasRegion (string atlasAssetField = "") {
			this.atlasAssetField = atlasAssetField;
		}
	}
}
