using UnityEngine.UI;

namespace Assets.Scripts.GUI
{
	public class Wrapped : Text
	{
	}
}
