/*
 * Renders a dismissible information message and checks whether the current Stockholm time lies
 * inside a start and end window. The Stockholm zone is built in code rather than looked up: a
 * custom TimeZoneInfo with one adjustment rule is assembled, and a private AdjustmentRule field is
 * written by reflection through a static FieldInfo. That field is set only between
 * BeginCreateSystemTimeZones and EndCreateSystemTimeZones. The render tree puts a Title inside a
 * Container and prefers rich-text paragraphs over the InfoMessage fragment. An optional close
 * button hides the whole message by flipping the private Visible flag.
 */
using Components.Prinoria.Component.Layout;
using Components.Prinoria.Models;
using Components.Prinoria.Models.Blocks;
using Microsoft.AspNetCore.Components;
using System.Reflection;
using System;
using System.Collections.Generic;
using Components.Prinoria.Component.Utils;
using static System.Net.Mime.MediaTypeNames;

namespace Components.Prinoria.Component
{
    public class InfoMessageContainer : ComponentBase
    {       
        [Parameter]
        public string UserClasses { get; set; }

        [Parameter]
        public RenderFragment InfoMessage { get; set; }

        /// <summary>
        /// Starts true and is set false only by the close button; once false, BuildRenderTree emits
        /// nothing, and no code here sets it back.
        /// </summary>
        private bool Visible { get; set; } = true;

        /// <summary>
        /// When this list has any items it is rendered instead of InfoMessage; the default empty
        /// list falls back to the fragment.
        /// </summary>
        [Parameter]
        public List<RichTextItem> InfoMessageText { get; set; } = new List<RichTextItem>() { };

        [Parameter]
        public MessageStyle MessageStyle { get; set; } = MessageStyle.info;

        [Parameter]
        public bool HasCloseButton { get; set; } = false;



        /// <summary>
        /// Returns true only when both bounds are given and the converted Stockholm time lies
        /// within them, bounds included; if either bound is null the answer is false. The bounds
        /// are compared as plain DateTime values, so their Kind plays no part. Example: with a
        /// window from 08:00 to 17:00 on one day, a Stockholm time of exactly 17:00 that day counts
        /// as active and 17:01 does not.
        /// </summary>
        public static bool IsMessageActive(DateTime? startTime, DateTime? endTime)
        {

            // Get the current Swedish time
            DateTime utcNow = DateTime.UtcNow;

            // The zone is rebuilt on every call, and each call sets and then clears the shared
            // static field.
            TimeZoneInfo stockholmTimeZone = GetStockholmTimeZone();

            DateTime stockholmTime = TimeZoneInfo.ConvertTimeFromUtc(utcNow, stockholmTimeZone);

            // Check if the current time falls within the specified start and end times
            if (startTime.HasValue && endTime.HasValue)
            {
                if (stockholmTime >= startTime.Value && stockholmTime <= endTime.Value)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Holds the private AdjustmentRule field found by reflection. It is set only between
        /// BeginCreateSystemTimeZones and EndCreateSystemTimeZones, and BuildAdjustmentRule relies on
        /// it being non-null.
        /// </summary>
        static FieldInfo BaseUtcOffsetDeltaField;
        /// <summary>
        /// Builds a zone with a base offset of 36,000,000,000 ticks, which at 10,000,000 ticks per
        /// second is one hour. It has one rule, starting at DateTime.MinValue (binary 0), that adds
        /// a further hour of daylight time.
        /// </summary>
        private static TimeZoneInfo GetStockholmTimeZone()
        {
            

            // This must run before BuildTimeZone and BuildAdjustmentRule are called, because
            // BuildAdjustmentRule writes through BaseUtcOffsetDeltaField and would throw on null
            // otherwise.
            BeginCreateSystemTimeZones();
            // Both transitions are floating rules in which week 5 selects the last Sunday of the
            // month: daylight time starts on the last Sunday of March at 72,000,000,000 ticks
            // (02:00) and ends on the last Sunday of October at 108,000,000,000 ticks (03:00).
            TimeZoneInfo stockholmTimeZone = BuildTimeZone(
                                     // TimeZoneInfo id
                                     "W. Europe Standard Time",
                                     // baseUtcOffset
                                     36000000000,
                                     // displayName
                                     "(UTC+01:00) Amsterdam, Berlin, Bern, Rome, Stockholm, Vienna",
                                     // standardName
                                     "W. Europe Standard Time",
                                     // daylightName
                                     "W. Europe Daylight Time",
                                     // TimeZoneInfo.AdjustmentRule[]
                                     new TimeZoneInfo.AdjustmentRule[]
                                     {
                                            BuildAdjustmentRule(
                                                 // dateStart
                                                 0,
                                                 // dateEnd
                                                 3155378112000000000,
                                                 // daylightDelta
                                                 36000000000,
                                                 // daylightTransitionStart
                                                 BuildTransitionTime(
                                                     // timeOfDay
                                                     72000000000,
                                                     // month
                                                     3,
                                                     // week
                                                     5,
                                                     // dayOfWeek
                                                     DayOfWeek.Sunday
                                                 ),
                                                 // daylightTransitionEnd
                                                 BuildTransitionTime(
                                                     // timeOfDay
                                                     108000000000,
                                                     // month
                                                     10,
                                                     // week
                                                     5,
                                                     // dayOfWeek
                                                     DayOfWeek.Sunday
                                                 ),
                                                 // baseUtcOffsetDelta
                                                 0
                                            ) // end of ADJUSTMENT RULE
                                     }
                                 );
            // Resets the static field to null, so any later BuildAdjustmentRule call needs
            // BeginCreateSystemTimeZones to run again first.
            EndCreateSystemTimeZones();

            return stockholmTimeZone;

        }
        /// <summary>
        /// Scans AdjustmentRule's private instance fields and keeps the first whose name ends in
        /// "aseUtcOffsetDelta". Matching on that suffix accepts the name whatever prefix comes
        /// before it and whether the b is upper- or lower-case. If nothing matches, the field keeps
        /// its previous value.
        /// </summary>
        static void BeginCreateSystemTimeZones()
        {
            var fields = typeof(TimeZoneInfo.AdjustmentRule).GetFields(BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (var fi in fields)
            {
                if (fi.Name.EndsWith("aseUtcOffsetDelta"))
                {
                    BaseUtcOffsetDeltaField = fi;
                    break;
                }
            }
        }
        static void EndCreateSystemTimeZones()
        {
            BaseUtcOffsetDeltaField = null;
        }
        /// <summary>
        /// timeOfDay goes through DateTime.FromBinary, so a small value such as 72,000,000,000
        /// becomes that many ticks on the calendar's first day. CreateFloatingDateRule expects
        /// exactly this date-free form.
        /// </summary>
        static TimeZoneInfo.TransitionTime BuildTransitionTime(
                long timeOfDay, int month, int week, DayOfWeek dayOfWeek)
        {
            return TimeZoneInfo.TransitionTime.CreateFloatingDateRule(
                DateTime.FromBinary(timeOfDay), month, week, dayOfWeek);
        }
        /// <summary>
        /// The final false keeps daylight saving enabled, so the supplied adjustment rules take
        /// effect.
        /// </summary>
        static TimeZoneInfo BuildTimeZone(string id, long baseUtcOffset, string displayName,
            string standardName, string daylightName,
            TimeZoneInfo.AdjustmentRule[] rules)
        {
            return TimeZoneInfo.CreateCustomTimeZone(id,
                TimeSpan.FromTicks(baseUtcOffset),
                displayName, standardName, daylightName, rules, false);
        }
        
        /// <summary>
        /// The public factory takes no base offset delta, so the rule is created first and the
        /// delta is written into the private field afterwards. Here the value is 0, which gives
        /// TimeSpan.Zero.
        /// </summary>
        static TimeZoneInfo.AdjustmentRule BuildAdjustmentRule(
                long dateStart, long dateEnd, long daylightDelta,
                TimeZoneInfo.TransitionTime daylightTransitionStart,
                TimeZoneInfo.TransitionTime daylightTransitionEnd,
                long baseUtcOffsetDelta)
        {
            TimeZoneInfo.AdjustmentRule ar = TimeZoneInfo.AdjustmentRule.CreateAdjustmentRule(
                DateTime.FromBinary(dateStart),
                DateTime.FromBinary(dateEnd),
                TimeSpan.FromTicks(daylightDelta),
                daylightTransitionStart, daylightTransitionEnd);
            BaseUtcOffsetDeltaField.SetValue(ar,
                TimeSpan.FromTicks(baseUtcOffsetDelta));
            return ar;
        }

        

        /// <summary>
        /// Sequence numbers are fixed literals so the renderer can match frames between renders;
        /// every paragraph in the loop reuses numbers 7 to 10.
        /// </summary>
        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder __builder)
        {
            if (this.Visible)
            {
                __builder.OpenComponent<Container>(0);
                // Example: MessageStyle.info with UserClasses "wide" gives
                // "information-message-container last-item message-type-info wide"; a null
                // UserClasses leaves a trailing space.
                __builder.AddAttribute(1, "UserClasses", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>("information-message-container last-item message-type-" + this.MessageStyle.ToString() + " " + this.UserClasses));
                __builder.AddAttribute(2, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder2) =>
                {
                    __builder2.OpenComponent<global::Components.Prinoria.Component.Title>(3);
                    __builder2.AddAttribute(4, "MarginBottomStyle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Components.Prinoria.Models.TitleMarginBottomStyle>(global::Components.Prinoria.Models.TitleMarginBottomStyle.none));
                    // The icon class is looked up with the same message-type-<style> key that the
                    // container class uses.
                    __builder2.AddAttribute(5, "IconStyle", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(Components.Prinoria.Models.ComponentStyles.GetIconClassName("message-type-" + MessageStyle.ToString())));                    
                    __builder2.AddAttribute(6, "TitleText", (Microsoft.AspNetCore.Components.RenderFragment)((__builder3) =>
                    {

                        if (this.InfoMessageText.Any())
                        {

                            // Each RichTextItem becomes its own paragraph-styled FontType holding
                            // that item's ContentAsMarkup.
                            foreach (RichTextItem paragraph in this.InfoMessageText)
                            {
                                __builder3.OpenComponent<FontType>(7);
                                __builder3.AddAttribute(8, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Components.Prinoria.Models.FontStyle>(global::Components.Prinoria.Models.FontStyle.paragraph));
                                __builder3.AddAttribute(9, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                                {
                                    __builder4.AddContent(10, paragraph.ContentAsMarkup);
                                }
                                ));
                                __builder3.CloseComponent();
                            }
                        }
                        else
                        {
                            // With no rich-text items, the InfoMessage fragment is rendered inside
                            // a single paragraph-styled FontType.
                            __builder3.OpenComponent<FontType>(11);
                            __builder3.AddAttribute(12, "Style", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Components.Prinoria.Models.FontStyle>(global::Components.Prinoria.Models.FontStyle.paragraph));
                            __builder3.AddAttribute(13, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)((__builder4) =>
                            {
                                __builder4.AddContent(14, this.InfoMessage);
                            }
                            ));
                            __builder3.CloseComponent();
                        }
                    }
                    ));

                    __builder2.CloseComponent();

                    // The callback targets this component, so after Visible is set false the
                    // component re-renders and the whole container disappears.
                    if (HasCloseButton)
                    {
                        __builder2.OpenComponent<global::Components.Prinoria.Component.Button>(15);
                        __builder2.AddAttribute(16, "Type", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Components.Prinoria.Component.Button.ButtonType>(global::Components.Prinoria.Component.Button.ButtonType.Invisible));
                        __builder2.AddAttribute(17, "onclick", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<Microsoft.AspNetCore.Components.Web.MouseEventArgs>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<Microsoft.AspNetCore.Components.Web.MouseEventArgs>(this, () => this.Visible = false)));
                        __builder2.CloseComponent();
                    }
                }
                )
                );
                __builder.CloseComponent();
            }
        }
    }
}
