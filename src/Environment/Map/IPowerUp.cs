using System;
using UnityEngine;

namespace Assets.Scripts.Environment.Map {
    /// <summary>
    /// Callback handed to a power up for when its interaction ends.
    /// </summary>
    public delegate void OnFinishPowerUpInteraction();

    /// <summary>
    /// No access modifier, so this interface is internal to its assembly. Implementations supply
    /// the sprite and two animator controllers, one for the inventory and one for feedback.
    /// </summary>
    interface IPowerUp {
        /// <summary>
		/// Called when the player gets a power up
		/// </summary>
		/// <param name="callback">Called when the power up is done its behabioural</param>
		void OnPlayerGetPowerUp(OnFinishPowerUpInteraction callback);

        /// <summary>
		/// Gets the power up image
		/// </summary>
		/// <returns>The power up image</returns>
		Sprite GetPowerUpImage();

        /// <summary>
		/// Gets the power up inventory animator
		/// </summary>
		/// <returns>The power up animator</returns>
		RuntimeAnimatorController GetPowerUpAnimator();

        /// <summary>
		/// Gets the power up feedback animator
		/// </summary>
		/// <returns>The power up feedbacl animator</returns>
		RuntimeAnimatorController GetPowerUpFeedbackAnimator();
    }
}
