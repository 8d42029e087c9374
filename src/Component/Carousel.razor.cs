using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Components.Prinoria.Component;

public partial class Carousel<CarouselItem> : ComponentBase
{
    #region Parameters

    [Inject]
    IJSRuntime jsRuntime { get; set; }

    [Parameter]
    public int SlideStep { get => slideStep; set => this.slideStep = value; }

    [Parameter]
    public string InputVal { get; set; } = "center";

    [Parameter]
    public RenderFragment<CarouselItem> ItemTemplate { get; set; }

    [Parameter]
    public List<CarouselItem> CarouselItems { get; set; } = new List<CarouselItem>();

    [Parameter]
    public string UserClasses { get; set; }

    [Parameter]
    public string ContainerUserClasses { get; set; }

    [Parameter]
    public RenderFragment HeaderContent { get; set; }

    [Parameter]
    public BackgroundColor CarouselBackGroundColor { get; set; } = BackgroundColor.white;

    [Parameter]
    public string ButtonText { get; set; }

    [Parameter]
    public LinkItem ButtonLink { get; set; }

    #endregion Parameters

    #region Properties

    private bool HideNavigation { get; set; } = false;
    private bool IsScrolling { get; set; } = false;
    private int Steps { get; set; } = 0;
    private int currentIndex { get; set; } = 1;
    private int slideStep { get; set; } = 1;
    ElementReference carouselContainer { get; set; }
    Toolbar<ToolBarButton<CarouselItem>> toolbar { get; set; }

    #endregion Properties

    #region Methods
    /// <summary>
    /// The toolbar reports which buttons are visible. When all of them fit, there is nothing to
    /// scroll, so the navigation is hidden. Nothing here sets it back to false.
    /// </summary>
    private void UpdateNavButtons(List<int> VisibleButtons)
    {
        if(VisibleButtons.Count() == CarouselItemsToolbarButtons.carouselToolbarButtons.Count())
        {
            HideNavigation = true;
        }
    }
    
    public async Task<int> ToolbarButtonsStatus(bool ScrollLeft)
    {         
        return await Util.FindOverflownToolbarButtons(jsRuntime, carouselContainer, ScrollLeft);
    }

    public async Task<int> TotalVisibleButtons()
    {
        return await Util.TotalVisibleToolBarButtons(jsRuntime, carouselContainer);
    }

    /// <summary>
    /// Back is disabled when currentIndex equals the visible count, which is its starting value
    /// after the first render.
    /// </summary>
    private bool isAtFirst { get => currentIndex == Steps; }
    /// <summary>
    /// Forward is disabled once currentIndex reaches the item count, so the last item is in view.
    /// </summary>
    private bool isAtLast { get => CarouselItemCount == currentIndex; } 

    int CarouselItemCount { get => CarouselItems.Count(); }

    private async Task navigateForward()
    {
        // The visible count depends on the container width at click time, so it is measured again
        // before the end checks use it.
        Steps = await TotalVisibleButtons(); //updating it before scrolling to verify that there are hidden buttons

        StateHasChanged(); //helps render the carousel after other components are rendered and unblocks the interactiveness of component    

        if (!isAtLast) //if the isAtLast property is false if true it was the last button and there is nowhere to go
        {
            if (currentIndex < CarouselItemCount)
            {
                currentIndex++;//incrementing here after the above check
                StateHasChanged(); //helps render the carousel after other components are rendered and unblocks the interactiveness of component  
                await toolbar.ScrollLeft(); //should do the actual scrolling
            }
        }
    }

    private async Task navigateBack()
    {
        Steps = await TotalVisibleButtons(); //updating it before scrolling to verify that there are hidden buttons

        StateHasChanged(); //helps render the carousel after other components are rendered and unblocks the interactiveness of component

        if (!isAtFirst) //complementing the above methods by seeing if there i more to scroll based on size
        {
            // Decrements only while currentIndex is at least the visible count. This keeps it from
            // falling below the value it started at.
            if (!(currentIndex < Steps))
            {
                currentIndex--;
                StateHasChanged(); //helps render the carousel after other components are rendered and unblocks the interactiveness of component  
                await toolbar.ScrollRight();//should do the actual scrolling
            }
        }
    }

    public Toolbar<ToolBarButton<CarouselItem>> CarouselToolbar { get; set; }

    /// <summary>
    /// Lets the toolbar override the position, for example after it scrolls on its own, so the end
    /// checks stay in step.
    /// </summary>
    private void SetCurrentIndex(int index)
    {
        currentIndex = index;
        StateHasChanged();
    }

    private ElementReference[] Slides { get; set; }

    CarouselToolbarButtons CarouselItemsToolbarButtons { get; set; } = null;

    /// <summary>
    /// Null items are dropped before wrapping. The first remaining button starts active. Callers
    /// only invoke this when the list is non-empty.
    /// </summary>
    CarouselToolbarButtons SetButtons(List<CarouselItem> CarouselItems)
    {
        CarouselToolbarButtons carouselToolbarButtons = new CarouselToolbarButtons();
        var ButtonList = CarouselItems.Where(x => x is not null).Select(x => new ToolBarButton<CarouselItem>(x)).ToList();
        ButtonList.First().IsActive = true;
        carouselToolbarButtons.carouselToolbarButtons = ButtonList;

        return carouselToolbarButtons;
    }

    /// <summary>
    /// Tracks whether the toolbar reports a scroll as finished, and re-renders so the state shows.
    /// </summary>
    private void ScrollingStatus(bool scrolled)
    {
        IsScrolling = scrolled;
        StateHasChanged();
    }
    #endregion Methods
    #region Concrete Class
    /// <summary>
    /// A holder object, so the list can be swapped while the toolbar keeps binding through the same
    /// reference.
    /// </summary>
    public class CarouselToolbarButtons
    {
        public List<ToolBarButton<CarouselItem>> carouselToolbarButtons { get; set; }
    }
    #endregion

    #region LifeCycles
    /// <summary>
    /// The buttons are rebuilt on every parameter set, so a replaced item list takes effect. With
    /// an empty list, the previous buttons are kept.
    /// </summary>
    protected override Task OnParametersSetAsync()
    {
        if(CarouselItems.Count()>0)
        { 
            if(CarouselItemsToolbarButtons==null)
            {
                CarouselItemsToolbarButtons = new CarouselToolbarButtons();
            }
            CarouselItemsToolbarButtons.carouselToolbarButtons = SetButtons(CarouselItems).carouselToolbarButtons;
            
        }
        return base.OnParametersSetAsync();
    }

    protected override void OnInitialized()
    {
        if (CarouselItems.Count() > 0)
        {
            if (CarouselItemsToolbarButtons == null)
            {
                CarouselItemsToolbarButtons = new CarouselToolbarButtons();
            }
            CarouselItemsToolbarButtons.carouselToolbarButtons = SetButtons(CarouselItems).carouselToolbarButtons;

        }
        base.OnInitialized();
    }

    protected override async Task OnAfterRenderAsync(bool firstRender)
    {
            if (firstRender)
            {
                Steps = await TotalVisibleButtons();
                // JS measurement needs the rendered container, so this only runs after the first
                // render. Starting currentIndex at the visible count treats it as the position of
                // the last fully visible item. For example, with 8 items and 3 visible, it starts
                // at 3, and forward can step it up to 8.
                currentIndex = Steps;
                StateHasChanged();
            }
    }
    #endregion
}
