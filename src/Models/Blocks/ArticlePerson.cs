namespace Components.Prinoria.Models.Blocks
{
    /// <summary>
    /// A person named in an article's byline: author, examiner or sender.
    /// </summary>
    public class ArticlePerson
    {
        public string Name { get; set; }
        public string Title { get; set; }
        public string ImageUrl { get; set; }
        public string ImageAltTag { get; set; }
        public string Bio { get; set; }
        public bool ShowTitle { get; set; }
    }
}
