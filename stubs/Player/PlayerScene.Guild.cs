// Stand-in for the Unity player's loading of the first scene (the guild panel's prefab), lets the project's
// code run here.
using UnityEngine;

namespace Player
{
	public static partial class PlayerScene
	{
		// the guild panel's pages and the create form are loaded by Guild itself (ChangeTopBg,
		// CreatGuild_Click load them when their field is empty): the prefab links none of them
		static void GuildPrefabs()
		{
			AssetBundle.PrefabScripts["guildpanel"] = new[] { typeof(Guild) };
			AssetBundle.PrefabScripts["5_creatguild"] = new[] { typeof(CreatGuild) };		// Resources: the create form
			AssetBundle.PrefabScripts["1_myguild"] = new[] { typeof(MyGuild) };			// and the my-guild page
		}

		static void GuildLinks(Component c)
		{
			// the create form's name and notice, the notice of my guild and the panel's search text are the labels of their input fields
			CreatGuild create = c as CreatGuild;
			if (create != null)
			{
				create.NameInput.gameObject.AddComponent<UIInput>().label = create.NameInput;
				create.NoteInput.gameObject.AddComponent<UIInput>().label = create.NoteInput;
			}
			MyGuild mine = c as MyGuild;
			if (mine != null)
				mine.mGuildNoticeInput.gameObject.AddComponent<UIInput>().label = mine.mGuildNoticeInput;
			Guild guild = c as Guild;
			if (guild == null)
				return;
			guild.SearchLabel.gameObject.AddComponent<UIInput>().label = guild.SearchLabel;	// the search field
			foreach (GameObject page in new[] { guild.MyGuild, guild.GuildMember, guild.ReqGuildList, guild.GuildList, guild.CreatGuild })
				Object.DestroyImmediate(page);
			guild.MyGuild = guild.GuildMember = guild.ReqGuildList = guild.GuildList = guild.CreatGuild = null;
		}
	}
}
