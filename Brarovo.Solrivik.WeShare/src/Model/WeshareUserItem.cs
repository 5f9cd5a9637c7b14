/*
 * Wraps a WeshareUser from the service model into bindable properties for the pages. Each setter
 * goes through SetProperty, so views bound to these properties are notified when a value changes.
 * The constructor copies the user's values in a single pass. Two values are derived rather than
 * copied: the photo address comes from the user's image, and the country is wrapped in a new
 * CountryItem.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.WeShare.Service.Model;

namespace Brarovo.Solrivik.WeShare.Model
{
    /// <summary>
    /// The signed-in WeShare user, as the pages show it: the photo is the address of the user's
    /// image and the country a CountryItem.
    /// </summary>
    public class WeshareUserItem : ObservableObject
    {
        private string idWeshareUser;
        public string IdWeshareUser
        {
            get { return idWeshareUser; }
            set { SetProperty(ref idWeshareUser, value); }
        }

        private string idPaisOrigen;
        public string IdPaisOrigen
        {
            get { return idPaisOrigen; }
            set { SetProperty(ref idPaisOrigen, value); }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }

        private string firstName;
        public string FirstName
        {
            get { return firstName; }
            set { SetProperty(ref firstName, value); }
        }

        private string middleName;
        public string MiddleName
        {
            get { return middleName; }
            set { SetProperty(ref middleName, value); }
        }

        private string lastName;
        public string LastName
        {
            get { return lastName; }
            set { SetProperty(ref lastName, value); }
        }

        private string email;
        public string Email
        {
            get { return email; }
            set { SetProperty(ref email, value); }
        }

        private string telephone;
        public string Telephone
        {
            get { return telephone; }
            set { SetProperty(ref telephone, value); }
        }

        private string photo;
        public string Photo
        {
            get { return photo; }
            set { SetProperty(ref photo, value); }
        }

        private CountryItem country;
        public CountryItem Country
        {
            get { return country; }
            set { SetProperty(ref country, value); }
        }

        /// <summary>
        /// A null user leaves every property null.
        /// </summary>
        public WeshareUserItem(WeshareUser user)
        {
            if (user == null)
                return;

            // The identifier comes from the user's Id, not from a field with the same name as this
            // property.
            IdWeshareUser = user.Id;
            IdPaisOrigen = user.IdPaisOrigen;
            Name = user.Name;
            FirstName = user.FirstName;
            MiddleName = user.MiddleName;
            LastName = user.LastName;
            Email = user.Email;
            Telephone = user.Telephone;
            // Photo is not copied. It is the GetWeShareUserUrlImage extension applied to
            // user.Image.
            Photo = user.Image.GetWeShareUserUrlImage();
            // A new CountryItem is built here from user.Country each time a WeshareUserItem is
            // constructed.
            Country = new CountryItem(user.Country);
        }
    }
}
