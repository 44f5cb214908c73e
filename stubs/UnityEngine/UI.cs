// Stand-in for Unity's UI, EventSystems and Networking modules: the called members only, with no rendering.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class InputField : Behaviour
	{
		public string text = string.Empty;
	}

	public class Slider : Behaviour
	{
		/// <summary>
		/// No range or clamping here; Unity's Slider clamps value to its limits.
		/// </summary>
		public float value;
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem : Behaviour
	{
		public static EventSystem current;

		public EventSystem()
		{
			current = this;
		}
	}
}

namespace UnityEngine.Networking
{
	public class WWWForm
	{
		internal readonly Dictionary<string, string> Fields = new Dictionary<string, string>();

		public void AddField(string fieldName, string value)
		{
			Fields[fieldName] = value;
		}
	}

	// Posts the form for real; the answer is there once it is made.
	public class WWW
	{
		public readonly string error;
		public readonly string text;

		/// <summary>
		/// Blocks until the answer arrives; Unity's WWW downloads in the background.
		/// </summary>
		public WWW(string url, WWWForm form)
		{
			try
			{
				using (HttpClient client = new HttpClient())
				{
					HttpResponseMessage response = client.PostAsync(url, new FormUrlEncodedContent(form.Fields)).Result;
					text = response.Content.ReadAsStringAsync().Result;
					error = response.IsSuccessStatusCode ? null : response.StatusCode.ToString();
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}
	}
}
