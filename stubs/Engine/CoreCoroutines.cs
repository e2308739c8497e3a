// Stand-in for the Unity engine (not Unity's code): coroutines and what they can wait for. A coroutine resumes
// after Update of a later frame (null, WaitForSeconds of scaled time, a finished Coroutine, AsyncOperation or
// WWW), at the end of the frame (WaitForEndOfFrame), or runs a yielded IEnumerator nested; it dies with its
// object or when the object is deactivated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public sealed class Coroutine
	{
		internal readonly MonoBehaviour owner;
		readonly Stack<IEnumerator> routines = new Stack<IEnumerator>();
		internal object wait;
		internal int waitFrame;
		internal long waitTick;
		internal double resumeTime;
		internal Coroutine waiter;
		internal bool done;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			routines.Push(routine);
		}

		internal bool Ready
		{
			get
			{
				if (Time.frameCount <= waitFrame)
					return false;
				switch (wait)
				{
					case WaitForSeconds _: return Time.timeValue + 1e-6 >= resumeTime;
					case WaitForEndOfFrame _: return false;
					case Coroutine child: return child.done;
					case AsyncOperation operation: return operation.isDone;
					case WWW request: return request.isDone;
					default: return true;
				}
			}
		}

		internal void Step()
		{
			while (!done && routines.Count > 0)
			{
				IEnumerator top = routines.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Player.Report(e);
					break;
				}
				if (done)
					break;
				if (!more)
				{
					routines.Pop();
					continue;
				}
				if (top.Current is IEnumerator nested)
				{
					routines.Push(nested);
					continue;
				}
				wait = top.Current;
				waitFrame = Time.frameCount;
				waitTick = ++Player.tick;
				if (wait is WaitForSeconds seconds)
					resumeTime = Time.timeValue + seconds.seconds;
				if (wait is Coroutine child)
					child.waiter = this;
				return;
			}
			if (!done)
				Stop();
			// A coroutine waiting on this one goes on at once.
			if (waiter != null && !waiter.done && waiter.wait == this)
				waiter.Step();
		}

		internal void Stop()
		{
			done = true;
			routines.Clear();
			owner.runningCoroutines.Remove(this);
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	// Returned by SceneManager.LoadSceneAsync and Resources.UnloadUnusedAssets.
	public class AsyncOperation
	{
		internal bool done;
		internal float progressValue;
		internal string sceneName;
		internal int requestFrame;

		public bool isDone => done;
		public float progress => progressValue;
		public bool allowSceneActivation { get; set; } = true;
	}

	// Reads file:// URLs (and plain paths) from disk and http(s):// URLs over the network, at once; yielding it
	// resumes on the next frame. Offline (Host.Reachability) a web request fails.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient();
		readonly byte[] data = new byte[0];
		readonly string failure;
		// The transfer is read at once but takes a few frames to finish, so its progress can be seen.
		const int transferFrames = 6;
		readonly int startFrame = Time.frameCount;

		public WWW(string url)
		{
			try
			{
				if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				{
					if (Host.Reachability == NetworkReachability.NotReachable)
						throw new HttpRequestException("Cannot resolve destination host");
					using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
					{
						if (!response.IsSuccessStatusCode)
							throw new HttpRequestException((int)response.StatusCode + " " + response.ReasonPhrase);
						data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					}
				}
				else
					data = File.ReadAllBytes(url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? url.Substring(7) : url);
			}
			catch (Exception e)
			{
				failure = e.Message;
			}
		}

		public byte[] bytes => failure == null ? data : null;
		public string error => failure;
		public bool isDone => progress >= 1;
		public float progress => Math.Min(1f, (Time.frameCount - startFrame) / (float)transferFrames);
	}
}
