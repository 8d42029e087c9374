/*
 * Plain data classes nested in Reviews, which holds no data itself. System.Text.Json fills the
 * tree ReviewResponse → ResponseContent → Bottomline, Pagination and a list of Review, each Review
 * with a User and a Comment, matching keys by JsonPropertyName. Keys not declared here are ignored
 * under the default options.
 */
using System.Text.Json.Serialization;

namespace Components.Prinoria.Models.Reviews
{
    /// <summary>
    /// Customer reviews as the CMS ratings API hands them on from the review service: one response
    /// with the bottom line, the paging and one page of reviews, in the service's snake_case names.
    /// </summary>
    public class Reviews
    {
        public class ReviewResponse
        {
            [JsonPropertyName("response")]
            public ResponseContent Response { get; set; }
        }

        public class ResponseContent
        {
            [JsonPropertyName("bottomline")]
            public Bottomline Bottomline { get; set; }

            [JsonPropertyName("pagination")]
            public Pagination Pagination { get; set; }

            /// <summary>
            /// A key that is absent or JSON null leaves this and the other object properties null,
            /// so readers must check before use. An absent number stays 0.
            /// </summary>
            [JsonPropertyName("reviews")]
            public List<Review> Reviews { get; set; }
        }

        /// <summary>
        /// StarDistribution holds the number of reviews per score, keyed "1" to "5".
        /// </summary>
        public class Bottomline
        {
            [JsonPropertyName("total_review")]
            public int TotalReview { get; set; }

            [JsonPropertyName("average_score")]
            public double AverageScore { get; set; }

            /// <summary>
            /// Keys are strings because JSON object keys are strings; look a score up with
            /// score.ToString().
            /// </summary>
            [JsonPropertyName("star_distribution")]
            public Dictionary<string, int> StarDistribution { get; set; }
        }

        public class Pagination
        {
            [JsonPropertyName("page")]
            public int Page { get; set; }

            [JsonPropertyName("per_page")]
            public int PerPage { get; set; }

            [JsonPropertyName("total")]
            public int Total { get; set; }
        }

        public class Review
        {
            /// <summary>
            /// A fractional or quoted number makes deserialization throw under the default options.
            /// </summary>
            [JsonPropertyName("score")]
            public int Score { get; set; }

            /// <summary>
            /// Must be an ISO 8601 string; any other format makes deserialization throw
            /// JsonException.
            /// </summary>
            [JsonPropertyName("created_at")]
            public DateTime CreatedAt { get; set; }

            [JsonPropertyName("title")]
            public string Title { get; set; }

            [JsonPropertyName("content")]
            public string Content { get; set; }

            /// <summary>
            /// Must be JSON true or false; a string such as "true" throws under the default
            /// options.
            /// </summary>
            [JsonPropertyName("verified_buyer")]
            public bool VerifiedBuyer { get; set; }

            [JsonPropertyName("user")]
            public User User { get; set; }

            [JsonPropertyName("comment")]
            public Comment Comment { get; set; }
        }

        public class User
        {
            [JsonPropertyName("display_name")]
            public string DisplayName { get; set; }
        }

        public class Comment
        {
            [JsonPropertyName("content")]
            public string Content { get; set; }
        }
    }
}
