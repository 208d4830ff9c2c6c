/*
 * Mirrors the server's ContributionDto field for field, with the lowercase type included, so that
 * its JSON maps onto this class; getContributionsFromJson parses a JSON array of them.
 */
using System.Collections.Generic;

namespace Synchronic_World_Console.DTO
{
    public class ContributionDto
    {
        public int ContributionId { get; set; }
        public string type { get; set; }
        public int Quantity { get; set; }
        public string Event { get; set; }
        public string User { get; set; }

        public static List<ContributionDto> getContributionsFromJson(string json)
        {
            return JsonHelper.getInstance().getObjectFromJson<List<ContributionDto>>(json);
        }
    }
}
