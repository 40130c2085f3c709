using UnityEngine;
using System.Collections.Generic;

namespace PublishingSDK
{
	/// <summary>
	/// A thread safe queue for the delegates that need to be fired on the main thread.
	/// </summary>
	internal class Dispatcher
	{
		private static Queue<System.Action> s_events = new Queue<System.Action>();
		private static Object s_lock = new Object();
		
		internal static void Enqueue (System.Action e)
		{
			lock (s_lock)
			{
				s_events.Enqueue(e);
			}
		}
		
		private static System.Action Dequeue ()
		{
			lock (s_lock)
			{
				if (s_events.Count > 0)
				{
					return s_events.Dequeue();
				}
			}
			return null;
		}
		
		internal static void Update ()
		{
			System.Action e;
			while ((e = Dequeue ()) != null)
			{
				e();
			}
		}
	}
}
