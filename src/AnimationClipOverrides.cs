/*
 * Swaps animation clips at runtime: Init wraps the animator's current controller in a new override
 * controller, replaces each clip listed in the inspector by its clip name, then installs the
 * wrapper on the animator.
 */
using UnityEngine;
using System;

public class AnimationClipOverrides : MonoBehaviour {

	[Serializable]
	private class AnimationClipOverride {
		public string clipNamed = string.Empty;
		public AnimationClip overrideWith;
		
	}

	[SerializeField]
	AnimationClipOverride[] clipOverrides ;
        public void Init(Animator animator ) {
        Debug.Log("Init");

		var overrideController = new AnimatorOverrideController();
		// The override controller must wrap the original controller before any clip can be
		// replaced by name.
		overrideController.runtimeAnimatorController = animator.runtimeAnimatorController;
		// Loop and update the OverrideController
		foreach (var newClip in clipOverrides) overrideController[newClip.clipNamed] = newClip.overrideWith;
		// Finally, apply the OverrideController to the animator component.
		animator.runtimeAnimatorController = overrideController;
	}
}
