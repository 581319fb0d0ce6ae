using UnityEngine;

public class DemoMarkerScript : MonoBehaviour
{
		// SERIALISED FIELDS - SHOWN IN INSPECTOR
		public int startSeconds;
		public float fadeOffTime;

		// PRIVATE
		private OITimer timer;

		// Use this for initialization
		void Start ()
		{
				timer = new OITimer ();
				// Fires RemoveImage once after startSeconds, then the marker fades out over
				// fadeOffTime.
				timer.Setup (startSeconds, true, 1, null, RemoveImage);
		}

		private void RemoveImage ()
		{
				FadeSprite.Do (gameObject.GetComponent<PackedSprite> (), EZAnimation.ANIM_MODE.To, Color.clear, EZAnimation.linear, fadeOffTime, 0.0f, null, RemoveMe);
		}
		
		/// <summary>
		/// Runs when the fade completes; the object is disabled rather than destroyed.
		/// </summary>
		private void RemoveMe (EZAnimation anim)
		{
				gameObject.active = false;
		}

		// Update is called once per frame
		void Update ()
		{
				timer.OIUpdate ();
		}
}
