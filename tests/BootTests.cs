using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void BootShowsTitle()
	{
		Play.Boot();
		Assert.Contains("Title Screen(Clone)", Play.Run("show"));
	}
}
