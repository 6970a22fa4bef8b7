using System.IO;
using UnityEngine;
using Xunit;

public class GameTests {
	public GameTests() {
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		SelfPlayManager.name = string.Empty;
		SelfPlayManager.maxScore = 0;
	}

	[Fact]
	public void SaveFileKeepsNameAndBest() {
		Assert.False(SaveData.loadFile());
		SelfPlayManager.name = "133_bob";
		SelfPlayManager.maxScore = 12;
		SaveData.saveFile();
		SelfPlayManager.name = string.Empty;
		SelfPlayManager.maxScore = 0;
		Assert.True(SaveData.loadFile());
		Assert.Equal("133_bob", SelfPlayManager.name);
		Assert.Equal(12, SelfPlayManager.maxScore);
		Assert.Equal("133_bob=12", File.ReadAllText(Path.Combine(Application.persistentDataPath, "appsave.v1")));
	}
}
