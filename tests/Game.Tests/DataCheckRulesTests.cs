// DataCheck (DataCheckRoot) against the test's loopback server: the bundle CRCs of url_list, the bundles it fetches, and
// where it goes on to.
using LitJson.CalreTo;
using UnityEngine;
using Xunit;

public class DataCheckRulesTests : RulesTest
{
	public DataCheckRulesTests() : base("MyPage", "Tutorial") { }

	// The CRC of GetDownloadUrlListEx's url_list goes with the bundle's URL (AssetBundleManager.Load: serverUrl + path +
	// ".unity3d?crc=" + CRC) when DataCheck fetches the bundles of DownloadAssets.txt; then a player with no tutorial phase
	// (past the tutorial) goes on to MyPage.
	[Fact]
	public void BundlesAreFetchedWithTheirCrcAndAPlayerPastTheTutorialGoesToMyPage()
	{
		server.Key = "shared-key-of-the-session";
		server.Answer = (path, json) => path switch {
			"/GetDownloadUrlListEx" => server.Rc4("{\"rescode\":0,\"url_list\":[{\"url\":\"Unit/Unit1/Unit1\",\"crc\":\"3735928559\"}]}"),
			"/GetLayoutXml" => Loopback.Zlib("{\"rescode\":0,\"xml_name\":\"DownloadAssets.txt\",\"xml_data\":\"[{\\\"Assets\\\":[{\\\"Path\\\":\\\"Unit/Unit1/Unit1\\\"}]}]\"}"),
			_ => "bundle",
		};
		dataContainer.Cm = new ConnectManager();
		dataContainer.Con = new CalreTo.LordeNo.Connecter(server.Url);
		dataContainer.Con.setSharedKey(server.Key);
		dataContainer.serverUrl = server.Url + "/AssetBundle/";
		new GameObject("DataCheckRoot", typeof(DataCheckRoot));

		Assert.True(Run(() => loaded.Count > 0));
		Assert.Equal("MyPage", loaded[0]);
		Assert.True(server.Asked("/AssetBundle/Unit/Unit1/Unit1.unity3d?crc=3735928559"));
	}
}
