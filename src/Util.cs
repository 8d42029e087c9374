/*
 * Shared helpers for the components. They turn an enum into Option items labelled from Description
 * attributes, strip accents from strings, and group prices by thousands. They also add IJSRuntime
 * extensions that call page JavaScript functions by name. The async void wrappers cannot be
 * awaited and catch their own exceptions, while most Task-returning ones let a JSException reach
 * the caller.
 */
using Components.Prinoria.Models;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.ComponentModel;
using System.Globalization;
using System.Text;

namespace Components.Prinoria;

public static class Util
{

    /// <summary>
    /// Values come in Enum.GetValues order, which is by the underlying value. Because selected
    /// defaults to default(T), a call without it marks the member with value 0, if there is one, as
    /// Selected. For example, enum { [Description("Low")] A = 0, B = 1 } with selected B gives
    /// (Low, A, 0, false) and (B, B, 1, true). ToInt16 throws OverflowException for a value outside
    /// the short range.
    /// </summary>
    public static IEnumerable<Option<T>> ToOptions<T>(T selected = default, IEnumerable<T> skip = null) where T : Enum, IConvertible, IComparable
    {
        if (!typeof(T).IsEnum)
            throw new ArgumentException("Not an Enum");

        return Enum.GetValues(typeof(T))
            .Cast<T>()
            .Where(i => skip == null || !skip.Contains(i))
            .Select(i => new Option<T>() { Label = GetEnumDescription(i), Value = i, SortOrder = i.ToInt16(null), Selected = i.Equals(selected) })
            .ToList();
    }

    public static string GetEnumDescription(Enum value) {

        // Finds the enum field named by ToString and returns the first DescriptionAttribute's
        // text. A member without the attribute shows as its own identifier.
        var fi = value.GetType().GetField(value.ToString());
        var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(
                                                typeof(DescriptionAttribute), 
                                                false);

        if (attributes != null && attributes.Length > 0) {
            return attributes[0].Description;
        }
        return value.ToString();
    }

    public static async void ScrollIntoView(this IJSRuntime jsr, ElementReference element, string vertical = "nearest",  string horizontal = "center") {
 
        try
        {
            await jsr.InvokeVoidAsync("ScrollIntoView", element, vertical, horizontal);
        }
        catch (Exception e){
            Console.Write(e.Message);
        }
        
    }

    /// <summary>
    /// Unlike the ElementReference overload, this one passes the string to the JavaScript function
    /// ScrollIntoViewByClassName.
    /// </summary>
    public static async void ScrollIntoView(this IJSRuntime jsr, string element, string vertical = "nearest", string horizontal = "center")
    {

        try
        {
            await jsr.InvokeVoidAsync("ScrollIntoViewByClassName", element, vertical, horizontal);
        }
        catch (Exception e)
        {
            Console.Write(e.Message);
        }
    }

    /// <summary>
    /// The int comes straight from the JavaScript function, and a failure there surfaces as a
    /// faulted Task.
    /// </summary>
    public static async Task<int> FindOverflownToolbarButtons(this IJSRuntime jsr, ElementReference toolbarContainerElement, bool ScrollLeft)
    {
        return await jsr.InvokeAsync<int>("findOverflownToolbarButtons", toolbarContainerElement, ScrollLeft);
    }
    
    public static async Task<int> TotalVisibleToolBarButtons(this IJSRuntime jsr, ElementReference toolbarContainerElement)
    {
        return await jsr.InvokeAsync<int>("totalVisibleToolBarButtons", toolbarContainerElement);
    }

    //Scroll last error into view
    public static async void ScrollInvalidIntoView(this IJSRuntime jsr, string vertical="nearest",  string horizontal="center")
    {
        // Any failure is swallowed without writing to the console, unlike the other void wrappers.
        try
        {
            await jsr.InvokeVoidAsync("ScrollInvalidIntoView", vertical, horizontal);
        }
        catch (Exception)
        {
        }
    }


    /// <summary>
    /// Returns an awaitable Task but still swallows every exception. The anonymous object is sent
    /// as the options {top: 0, left: 0, behavior: "smooth"}.
    /// </summary>
    public static async Task ScrollToTop(this IJSRuntime jsr)
    {
        try
        {
            await jsr.InvokeVoidAsync("scrollTo", new
            {
                top = 0,
                left = 0,
                behavior = $"smooth",
            });
        }
        catch (Exception)
        {
        }
    }


    public static async void SetPageTitle(this IJSRuntime jsr, string pageTitle)
    {
        try
        {
            await jsr.InvokeVoidAsync("SetPageTitle", pageTitle);
        }
        catch (Exception e)
        {
            Console.Write(e.Message);
        }
    }

    public static async void SetScrollablePosition(this IJSRuntime jsr, ElementReference ScrollableObject, double scrollTop, double scrollLeft)
    {
        try
        {
            await jsr.InvokeVoidAsync("SetScrollable", ScrollableObject, scrollTop, scrollLeft);
        }
        catch (Exception e)
        {
            Console.Write(e.Message);
        }
    }

    public static async Task<bool> HasClass(this IJSRuntime jsr, ElementReference element, string className)
    {
        return await jsr.InvokeAsync<bool>("hasClass", element, className);
    }

    public static async Task<bool> RemoveClass(this IJSRuntime jsr, ElementReference element, string className)
    {
        return await jsr.InvokeAsync<bool>("removeClass", element, className);
    }

    public static async Task<bool> MatchMediaQuery(this IJSRuntime jsr, int width)
    {
        // A width of 768 is sent as the string "768px".
        return await jsr.InvokeAsync<bool>("mediaMatch", $"{width}px");
    }

    public static async Task<bool> NavigationScrollEnded(this IJSRuntime jsr)
    {

      return await jsr.InvokeAsync<bool>("NavigationScrollEnded");

    }

    public static async Task<bool> fixZIndexForSelectListParent(this IJSRuntime jsr, ElementReference element)
    {

        return await jsr.InvokeAsync<bool>("fixZIndexForSelectListParent", element);

    }

    public static async Task<bool> unfixZIndexForSelectListParent(this IJSRuntime jsr, ElementReference element)
    {

        return await jsr.InvokeAsync<bool>("unfixZIndexForSelectListParent", element);

    }
    //Remove characters like ' ` ~ 
    public static string RemoveNotAllowedCharacters(this string input)
    {
        // FormD splits a letter such as "Å" into "A" plus a combining ring. Dropping every
        // NonSpacingMark then turns "Åre" into "Are". The result stays in decomposed form.
        var normalizedString = input.Normalize(NormalizationForm.FormD);
        var stringBuilder = new StringBuilder();

        for (int i = 0; i < normalizedString.Length; i++)
        {
            char ch = normalizedString[i];
            if (CharUnicodeInfo.GetUnicodeCategory(ch) != UnicodeCategory.NonSpacingMark)
                stringBuilder.Append(ch);
        }

        return stringBuilder.ToString();
    }
    /// <summary>
    /// Values below 1000, negatives included, use plain ToString, so -2500 gives "-2500".
    /// </summary>
    public static string SpacingForPrice(this int input)
    {
        if (input >= 1000) {
            // A space between each group of thousands: 1500 gives "1 500" and 1234567 gives
            // "1 234 567".
            return input.ToString("#,0", new NumberFormatInfo { NumberGroupSeparator = " " });
        }
        return input.ToString();
    }

    public static string SpacingForPrice(this float input)
    {
        if (input >= 1000)
        {
            // The literal space in "0 000" goes before the last three digits, and fractions round
            // away, so 1500.6f gives "1 501".
            return input.ToString("0 000");
        }
        return input.ToString();
    }
}
