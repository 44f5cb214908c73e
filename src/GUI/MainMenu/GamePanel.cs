namespace Assets.GUI.MainMenu
{
	public class GamePanel : MenuPanel
	{
	}
}
