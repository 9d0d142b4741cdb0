// Stand-in for the outside SimpleTimer library, which cannot be had: the one countdown timer that Rumble uses.
namespace SimpleTimer
{
	public class Timer
	{
		float							seconds;
		float							left = 0;
		//
		public Timer(float aSeconds)
		{
			seconds = aSeconds;
		}
		public bool Done
		{
			get { return left <= 0; }
		}
		public void Reset()
		{
			left = seconds;
		}
		public void Update(float elapsed)
		{
			left -= elapsed;
		}
	}
}
