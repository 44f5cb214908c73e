namespace Assets.GUI.MainMenu
{
	public class ModePanel : MenuPanel
	{
	}
}
