using Components.Prinoria.Component;
using Microsoft.AspNetCore.Components.Web;

namespace Components.Prinoria.Tests;

/// <summary>Area A: core components, form inputs and interactive widgets (issue 3).</summary>
public class AreaATests : BunitContext
{
    public AreaATests() => JSInterop.Mode = JSRuntimeMode.Loose;

    [Fact]
    public void Button_shows_its_wait_spinner_and_ignores_a_second_click_while_busy()
    {
        var done = new TaskCompletionSource();
        var clicks = 0;
        var cut = Render<Button>(p => p
            .Add(b => b.ButtonText, "Skicka")
            .Add(b => b.UseWaitIndicator, true)
            .Add(b => b.onclick, async (MouseEventArgs _) => { clicks++; await done.Task; }));

        cut.Find("button").Click();
        Assert.NotNull(cut.Find(".button-spinner"));
        cut.Find("button").Click();
        Assert.Equal(1, clicks);
        done.SetResult();
    }

    [Fact]
    public void Button_renders_a_link_for_an_href_and_knows_every_type()
    {
        var cut = Render<Button>(p => p
            .Add(b => b.ButtonHrefLink, new LinkItem { Href = "/kontakt" })
            .Add(b => b.Type, Button.ButtonType.LinkSecondaryPiller));
        Assert.Equal("_top", cut.Find("a").GetAttribute("target"));

        foreach (var type in Enum.GetValues<Button.ButtonType>())
            Render<Button>(p => p.Add(b => b.Type, type));
    }
}
