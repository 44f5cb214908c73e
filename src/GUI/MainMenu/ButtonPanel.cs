namespace Assets.GUI.MainMenu
{
	public class ButtonPanel : MenuPanel
	{
		public void Set(MenuControl menu)
		{
			menu.HideButtons += Hide;
			menu.ShowButtons += Show;
		}
	}
}
