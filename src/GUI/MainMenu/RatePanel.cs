namespace Assets.GUI.MainMenu
{
	public class RatePanel : MenuPanel
	{
	}
}
