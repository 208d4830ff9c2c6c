/*
 * Mirrors the server's contribution type, an id and a name, and parses a JSON array of them
 * through the shared JsonHelper.
 */
using System.Collections.Generic;

namespace Synchronic_World_Console.DTO
{
    public class ContributionTypeDto
    {
        public int ContributionTypeId { get; set; }
        public string Name { get; set; }

        public static List<ContributionTypeDto> getContributionsTypeFromJson(string json)
        {
            return JsonHelper.getInstance().getObjectFromJson<List<ContributionTypeDto>>(json);
        }
    }
}
