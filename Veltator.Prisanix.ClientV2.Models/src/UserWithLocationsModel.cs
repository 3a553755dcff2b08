/*
 * Pairs a user with the locations offered for selection; the constructor starts with an active
 * User and an empty list, and two properties build display text from them.
 */
using Veltator.Prisanix.ClientV2.Models.Database;
using System.Collections.Generic;
using System.Linq;

namespace Veltator.Prisanix.ClientV2.Models
{
    public class UserWithLocationsModel
    {
        public UserWithLocationsModel()
        {
            User = new User() { IsActive = true };
            Locations = new List<UserLocationSelectionModel>();
        }

        public User User { get; set; }
        public List<UserLocationSelectionModel> Locations { get; set; }

        public string LocationsText
        {
            get
            {
                // Lists every location, selected or not, e.g. "(A) X, (B) Y".
                return string.Join(", ", Locations.Select(x => $"({x.Code}) {x.Name}"));
            }
        }

        public string UserText
        {
            get
            {
                // Needs User set; both suffixes can apply together.
                var userText = User.Name;
                if (User.IsAdmin) userText += " (administrator)";
                if (!User.IsActive) userText += " (onemogućen rad)";

                return userText;
            }
        }
    }
}
