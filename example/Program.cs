// The host's part: starts the main menu and turns typed commands into clicks, keys and frames.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static void Main(string[] args)
	{
		int at = Array.IndexOf(args, "--server");
		string server = at >= 0 ? args[at + 1] : "http://127.0.0.1:8085";
		at = Array.IndexOf(args, "--version");
		string version = at >= 0 ? args[at + 1] : "1.0.2";
		if (!args.Contains("--server"))
		{
			ActivationServer.Start(server + "/");
		}
		if (args.Contains("--offline"))
		{
			Application.internetReachability = NetworkReachability.NotReachable;
		}
		SceneManager.Register("MainMenu", () => MainMenuScene.Build(server, version));
		SceneManager.LoadScene("MainMenu");
		Engine.Run(0.1f);
		string line;
		while (!Application.QuitCalled && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			try
			{
				Do(words);
			}
			catch (Exception e)
			{
				Console.WriteLine("? " + e.Message);
			}
			Engine.Run(0.1f);
		}
	}

	private static void Do(string[] words)
	{
		MenuControl menu = UnityEngine.Object.FindObjectOfType<MenuControl>();
		switch (words.Length > 0 ? words[0] : string.Empty)
		{
			case "click":
				MethodInfo method = typeof(MenuControl).GetMethods().First(x => x.Name == words[1] && x.GetParameters().Length == words.Length - 2);
				object[] values = method.GetParameters().Select((x, i) => Parse(words[i + 2], x.ParameterType)).ToArray();
				try
				{
					method.Invoke(menu, values);
				}
				catch (TargetInvocationException e)
				{
					Debug.LogError(e.InnerException);
				}
				break;
			case "set":
				string value = string.Join(" ", words.Skip(2));
				PropertyInfo property = typeof(MenuControl).GetProperty(words[1]);
				GameObject target = property == null ? Engine.Objects.First(x => x.name == words[1]) : null;
				if (property != null)
				{
					property.SetValue(menu, Parse(value, property.PropertyType));
				}
				else if (target.GetComponent<InputField>() != null)
				{
					target.GetComponent<InputField>().text = value;
				}
				else if (target.GetComponent<Toggle>() != null)
				{
					target.GetComponent<Toggle>().isOn = bool.Parse(value);
				}
				else
				{
					target.GetComponent<Slider>().value = (float)Parse(value, typeof(float));
				}
				break;
			case "key":
				Input.Press(KeyCode.Escape);
				break;
			case "wait":
				Engine.Run((float)Parse(words[1], typeof(float)));
				break;
			case "show":
				Engine.Objects.Where(x => x.transform.parent == null).ToList().ForEach(x => Show(x.transform, string.Empty));
				break;
			default:
				Console.WriteLine("commands: click METHOD [ARGS], set NAME VALUE, key escape, wait SECONDS, show, quit");
				break;
		}
	}

	// An argument of a component type is an object's name.
	private static object Parse(string word, Type type)
	{
		if (typeof(Component).IsAssignableFrom(type))
		{
			return Engine.Objects.First(x => x.name == word).GetComponent(type);
		}
		return type.IsEnum ? Enum.Parse(type, word) : Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
	}

	private static void Show(Transform transform, string indent)
	{
		GameObject shown = transform.gameObject;
		if (!shown.activeSelf)
		{
			return;
		}
		Text text = shown.GetComponent<Text>();
		InputField input = shown.GetComponent<InputField>();
		Slider slider = shown.GetComponent<Slider>();
		Toggle toggle = shown.GetComponent<Toggle>();
		Image image = shown.GetComponent<Image>();
		string about = text != null ? "\"" + text.text.Replace("\n", " | ") + "\"" + (text.color.Equals(Color.white) ? string.Empty : " (highlighted)")
			: input != null ? "[" + input.text + "]" : slider != null ? "= " + slider.value : toggle != null ? "= " + toggle.isOn
			: image != null && image.sprite != null ? "<" + image.sprite.name + ">" : string.Empty;
		Console.WriteLine(indent + shown.name + " " + about);
		foreach (Transform child in transform)
		{
			Show(child, indent + "  ");
		}
	}
}
