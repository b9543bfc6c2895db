namespace UiResource
{
	public class PublisherTheme : SwitchTheme
	{
		protected override string GetDisplayName(string clientName, string themeName)
		{
			return getDisplayNameByConfig(clientName, themeName, SwitchTheme.DisplayNameMode.company);
		}

		protected override string GetIconPath(string clientName, string themeName)
		{
			return string.Empty;
		}

		protected override void SaveIconFile(string iconPath)
		{
		}
	}
}
