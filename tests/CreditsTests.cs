/*
 * Opens the credits from the title's parents area and checks that each blank-line-separated block
 * of Data/Credits becomes one child of the Credits object. The child's Text is the block's first
 * line, and its own children's Texts are the remaining lines, in order; back then returns to the
 * title.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CreditsTests : GameTest
{
	[Fact]
	public void CreditsTextBecomesTitleAndNameObjectsAndBackReturns()
	{
		Play.Start("wait 2", "tap ParentsButton", "tap CreditsButton", "wait 1");
		Assert.Equal("CreditsScene", Host.ActiveScene);
		string[][] blocks = Resources.Load<TextAsset>("Data/Credits").text.Split("\n\n", StringSplitOptions.RemoveEmptyEntries)
			.Select(block => block.Split('\n', StringSplitOptions.RemoveEmptyEntries)).ToArray();
		// Casting a Transform enumerates only its direct children, so nested name objects are not
		// counted here.
		Transform[] titles = GameObject.Find("Credits").transform.Cast<Transform>().ToArray();
		Assert.Equal(blocks.Length, titles.Length);
		for (int i = 0; i < blocks.Length; i++)
		{
			Transform title = titles[i];
			Assert.Equal(blocks[i][0], title.GetComponent<UnityEngine.UI.Text>().text);
			Assert.Equal(blocks[i].Skip(1), title.Cast<Transform>().Select(name => name.GetComponent<UnityEngine.UI.Text>().text));
		}
		Play.Run("back", "wait 1");
		Assert.Equal("TitleScene", Host.ActiveScene);
	}
}
