// Stand-in for the GAF animation plug-in (GAF.Core): a movie clip component that is loaded at once
// and plays for the length set on it, then reports that it is not playing. Nothing is drawn. Not the
// plug-in; see README.
using UnityEngine;

namespace GAF.Core
{
	public class GAFMovieClip : MonoBehaviour
	{
		/// <summary>
		/// Seconds the clip plays for.
		/// </summary>
		public float length = 1f;
		private float _startTime = -1f;

		public bool isLoaded
		{
			get { return true; }
		}

		public void play()
		{
			_startTime = Time.time;
		}

		public bool isPlaying()
		{
			return _startTime >= 0 && Time.time - _startTime < length;
		}
	}

	public class GAFBakedMovieClip : GAFMovieClip
	{
	}
}
