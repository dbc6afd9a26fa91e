// The start (example/Program.cs) as a player types to it.
using System;
using System.IO;
using Xunit;

public class StartTests : Play
{
	[Fact]
	public void AFirstLoadOpensItsSceneAndATypedGrantIsRefused()
	{
		Console.SetIn(new StringReader("load Demo\nsend WeaponSelection UnlockAllWeapons\n"));
		Program.Main();
		Assert.Equal("Demo", Scene);
		Assert.Contains("Error: a purchase is paid only through the billing service", log.ToString());
	}
}
