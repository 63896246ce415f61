/*
 * Checks the home scene's catalog buttons. With http_proxy pointed at a local catalog server, a
 * button gets its entry's picture and opens its link; with the unreachable default proxy, it stays
 * hidden and no exception is logged.
 */
using System;
using System.Net;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CatalogTests : SceneTest
{
    [Fact]
    public void ButtonShowsItsEntrysPictureAndOpensItsAddress()
    {
        // Port 0 lets the system pick a free port, which is then read back for the proxy address.
        var server = CatalogServer.Start(0);
        Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
        Host.Start("home");
        for (int i = 0; i < 100 && !Get<Image>("catalogButton1").enabled; i++) Do("wait 0.1");
        server.Stop();
        var sprite = Get<Image>("catalogButton1").sprite;
        Assert.Equal((48, 32), (sprite.texture.width, sprite.texture.height));
        Do("catalogButton1 ButtonClick");
        Assert.Contains("OpenURL: http://www.apps-catalog.example/apps/tractor-farm", log.ToString());
    }

    [Fact]
    public void FailedDownloadLeavesTheButtonHidden()
    {
        Host.Start("home");
        Do("wait 1", "MainMenu OnClickPlay");
        Assert.False(Get<Image>("catalogButton0").enabled);
        Assert.DoesNotContain("Exception", log.ToString());
        Assert.NotNull(Find("levelSelectionPanel"));
    }
}
