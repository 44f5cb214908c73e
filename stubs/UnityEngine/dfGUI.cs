// Stand-in for the Daikon Forge GUI controls that the menu names: a button that carries a tag, and a panel.
public class dfButton
{
	public object Tag { get; set; }
}

public class dfPanel
{
}
