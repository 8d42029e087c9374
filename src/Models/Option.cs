namespace Components.Prinoria.Models
{
    /// <summary>
    /// Class that represent a single option for input components implementing IInput<TValue>.
    /// </summary>
    /// <typeparam name="T">Type of the Value</typeparam>
    public class Option<T>
    {
        /// <summary>
        /// Gets or sets the label of the Option
        /// </summary>
        public string Label { get; set; }
        /// <summary>
        /// Gets or sets the text of the option.
        /// </summary>
        /// <value>
        /// The text.
        /// </value>
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the value of the option.
        /// </summary>
        /// <value>
        /// The value.
        /// </value>
        public T Value { get; set; }

        /// <summary>
        /// Gets or sets the sort order.
        /// </summary>
        /// <value>
        /// The sort order.
        /// </value>
        public int? SortOrder { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the option is selected.
        /// </summary>
        /// <value>
        ///   <c>true</c> if selected; otherwise, <c>false</c>.
        /// </value>
        public bool? Selected { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this option is disabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if disabled; otherwise, <c>false</c>.
        /// </value>
        public bool Disabled { get; set; } = false;
    }
}
