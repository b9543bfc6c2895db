namespace UiResource
{
	public class SwitchShortcutTheme : SwitchTheme
	{
		protected override string GetDisplayName(string clientName, string themeName)
		{
			return getDisplayNameByConfig(clientName, themeName, SwitchTheme.DisplayNameMode.shortcut);
		}

		protected override string GetIconPath(string clientName, string themeName)
		{
			return getIconPath(clientName, themeName, SwitchTheme.IconMode.desktop);
		}

		protected override void SaveIconFile(string iconPath)
		{
			saveIconFile(iconPath, SwitchTheme.IconMode.desktop);
		}
	}
}
