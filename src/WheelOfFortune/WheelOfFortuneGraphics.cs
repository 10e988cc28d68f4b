using System;
using UnityEngine;
using UnityEngine.UI;

namespace WheelOfFortune
{
    [AddComponentMenu("Wheel of Fortune")]
    public class WheelOfFortuneGraphics : MonoBehaviour
    {
        [SerializeField] private WheelOfFortunePanel panel;
        [SerializeField] private Image wheelImage;
        [SerializeField] private ImageRewardType[] items;
        [SerializeField] private DisablePanelOnClick panelDisable;

        [SerializeField]
        private int sides = 8;

        private float currentSpeed;

        private int previousIndex;

        private bool canSpin = true;

        public delegate void OnSpinningEndedDelegate(int side);

        public delegate void OnSpinningEndedDelegateExtended(float angle, int side, int sides);

        public OnSpinningEndedDelegate OnSpinningEnded;
        public OnSpinningEndedDelegateExtended OnSpinningEndedExtended;

        private void InvokeOnEndedDelegates(float angle, int side)
        {
            if (OnSpinningEndedExtended != null)
                OnSpinningEndedExtended.Invoke(angle, side, sides);

            if (OnSpinningEnded != null)
                OnSpinningEnded.Invoke(side);
        }

        public delegate void OnSideChangedDelegate(int side);

        public OnSideChangedDelegate OnSideChanged;

        private void InvokeOnSideChangedDelegates(int side)
        {
            if (OnSideChanged != null)
                OnSideChanged.Invoke(side);
        }

        #region special

        /// <summary>
        /// Drag with how much wheel deceleration is happening while it's spinning. Between these values: [0f;1f]
        /// </summary>
        private const float drag = 0.98f;

        /// <summary>
        /// Absolute speed value at which the wheel spinning is counted as ended.
        /// </summary>
        private const float speedThreshold = 0.1f;

        /// <summary>
        /// Wheel spinning speed is multiplied by this value when SpinWheel() is called.
        /// </summary>
        private const float spinForceMultiplier = 2f;

        private Color color_inactive = new Color(0.7f, 0.7f, 0.7f);

        #endregion

        public bool CanSpin
        {
            get { return canSpin; }

            set { canSpin = value; }
        }

        public bool IsSpinning
        {
            get { return (currentSpeed != 0f); }
        }

        private void Awake() // Deactivate all item Dots on awake.
        {
            for (int i = 0; i < items.Length; i++)
                items[i].image.color = color_inactive;
        }

        private void Update()
        {
            if (Mathf.Abs(currentSpeed) > speedThreshold) // Perform wheel spin if speed is above threshold
            {
                wheelImage.transform.Rotate(Vector3.back * currentSpeed);
                currentSpeed *= drag; // Deceleration
                SetImageAlight(GetWheelSide(wheelImage.transform.eulerAngles.z));
                if (Mathf.Abs(currentSpeed) < speedThreshold) // Below threshold = stopping
                {
                    SpinningEnded(wheelImage.transform.eulerAngles.z);
                    currentSpeed = 0f;
                }
            }
        }

        /// <summary>
        /// Rotates the wheel graphics around local z-axis.
        /// </summary>
        public void RotateWheel(float deltaAngle)
        {
            wheelImage.transform.Rotate(Vector3.back * deltaAngle);
        }

        /// <summary>
        /// Starts spinning the wheel.
        /// </summary>
        /// <param name="torque">The higher the value -> the faster the wheel will spin.</param>
        public void SpinWheel(float torque)
        {
            panelDisable.CanDisable = false;
            currentSpeed = torque * spinForceMultiplier;

            panel.SetSpinning();
        }

        private void SpinningEnded(float angle)
        {
            panelDisable.CanDisable = true;
            int side = GetWheelSide(angle);
            InvokeOnEndedDelegates(angle, side);
        }

        private void SetImageAlight(int index)
        {
            if (index != previousIndex) // Perform change only if dot was changed from previous
            {
                items[previousIndex].image.color = color_inactive; // Deactivate previous

                items[index].image.color = Color.white;
                previousIndex = index;

                InvokeOnSideChangedDelegates(index);
            }
        }

        private int GetWheelSide(float angle)
        {
            return (int) Math.Floor(angle * sides / 360f);
        }

        public ImageRewardType GetRewardStruct(int index)
        {
            return items[index];
        }

        /// <param name="lastRewardIndex">index in rewards array</param>
        public void SetRotation(int lastRewardIndex)
        {
            float angle = (lastRewardIndex + UnityEngine.Random.Range(.25f, .75f)) * 360 / sides;
            wheelImage.transform.rotation = Quaternion.Euler(Vector3.forward * angle);
        }
    }
}
