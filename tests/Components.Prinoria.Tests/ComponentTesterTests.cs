/*
 * Renders components inside ComponentTester and checks that clicking or changing its selectors
 * re-renders the tested component with new parameter values. It also checks the three ways
 * SelectableAttribute gets its SelectableValues: from an enum type, from a holder type, or from no
 * type at all.
 */
using Components.Prinoria.Component;
using Components.Prinoria.Component.Utils;
using Components.Prinoria.Models;

namespace Components.Prinoria.Tests;

/// <summary>The ComponentTester job and the SelectableAttribute rules it rests on.</summary>
public class ComponentTesterTests : BunitContext
{
    /// <summary>
    /// In Loose mode, bUnit answers any JS call that has no setup with a default value instead of
    /// failing, so the components can call JS freely here.
    /// </summary>
    public ComponentTesterTests() => JSInterop.Mode = JSRuntimeMode.Loose;

    [Fact]
    public void Flipping_a_selector_changes_the_tested_component()
    {
        var cut = Render<ComponentTester<Panel>>();
        // The tester's own frame is a Panel too; the tested Panel is the last one.
        Assert.Contains("grey-bg", cut.FindAll(".panel").Last().ClassName);
        // Before any selector is clicked, the tested Panel holds pills, so the slider click below
        // has something to remove.
        Assert.NotEmpty(cut.FindAll(".panel").Last().QuerySelectorAll(".pill"));

        cut.Find(".selectable.filter-color-blue").Click();
        Assert.Contains("blue-bg", cut.FindAll(".panel").Last().ClassName);
        // Besides restyling the Panel, the clicked selector marks itself as selected.
        Assert.Contains("selected", cut.Find(".selectable.filter-color-blue").ClassName);

        // Clicking the slider selector leaves the tested Panel with no .pill elements at all.
        cut.Find(".selectable.slider").Click();
        Assert.Empty(cut.FindAll(".panel").Last().QuerySelectorAll(".pill"));

        // The enum select shows the value the tested component has, before and after a change.
        var headingSize = () => cut.FindAll("section").Single(s => s.QuerySelector("h2")?.TextContent == "Heading size").QuerySelector("select");
        // The lambda looks up the select again on each call, so each assertion reads the markup of
        // the latest render.
        Assert.Equal("h2mGreen", headingSize().GetAttribute("value"));
        headingSize().Change("h3");
        Assert.Equal("h3", headingSize().GetAttribute("value"));
    }

    [Fact]
    public void The_Splash_switch_shows_and_hides_the_splash_image()
    {
        var cut = Render<ComponentTester<Prinoria.Component.Blocks.OneColumnContent>>();
        Assert.Single(cut.FindAll(".splash-image"));
        // The Splash section holds a single selector, and clicking it turns the splash off.
        cut.FindAll("section").Single(s => s.QuerySelector("h2")?.TextContent == "Splash").QuerySelector(".selectable").Click();
        Assert.Empty(cut.FindAll(".splash-image"));
    }

    [Fact]
    public void SelectableValues_come_from_an_enum_a_holder_or_nothing()
    {
        // An enum type yields every value of the enum, in the order Enum.GetValues lists them.
        Assert.Equal(Enum.GetValues<PillColour>().Cast<object>(), new SelectableAttribute(typeof(PillColour)).SelectableValues);
        // A holder type yields the values it lists, in its own order. Here that is blue, grey,
        // white, beige.
        Assert.Equal(new object[] { BackgroundColor.blue, BackgroundColor.grey, BackgroundColor.white, BackgroundColor.beige },
            new SelectableAttribute(typeof(PanelBackgroundColorSelectableValues)).SelectableValues);
        // This holder's only value is a dictionary rather than a plain enum value.
        Assert.IsType<Dictionary<string, object>>(new SelectableAttribute(typeof(OneColumnContentContainerSizeSelectableValues)).SelectableValues.Single());
        Assert.Null(new SelectableAttribute().SelectableValues);
    }
}
