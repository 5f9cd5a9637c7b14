/*
 * Wraps one person record from the directory service in an observable object for binding. The
 * constructor maps the service's Spanish-named fields onto English properties, and the photo path
 * goes through RouterUtils. Several read-only properties are derived on each read from the current
 * field values: a capitalized country, the local time with an hour suffix, and three flags that
 * say which kinds of phone number are present. A null record leaves every property null and the
 * flags false.
 */
using Brarovo.Solrivik.Comun.Model;
using Brarovo.Solrivik.Comun.Utils;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Model
{
    public class PeopleDataItem : ObservableObject
    {
        private string name;
        private string urlPhoto;
        private string email;
        private string longMobileNumber;
        private string shortMobileNumber;
        private string extension;
        private string freeset;
        private string country;
        private string workplace;
        private string department;
        private string localTime;
        private string switchboard;        

        public string Name 
        {
            get => name;
            set => SetProperty(ref name, value);
        }

        public string UrlPhoto 
        {
            get => urlPhoto;
            set => SetProperty(ref urlPhoto, value);
        }

        public string Email 
        {
            get => email;
            set => SetProperty(ref email, value);
        }

        public string LongMobileNumber 
        {
            get => longMobileNumber;
            set => SetProperty(ref longMobileNumber, value);
        }

        public string ShortMobileNumber 
        {
            get => shortMobileNumber;
            set => SetProperty(ref shortMobileNumber, value);
        }

        public string Extension 
        {
            get => extension;
            set => SetProperty(ref extension, value);
        }

        public string Freeset 
        {
            get => freeset;
            set => SetProperty(ref freeset, value);
        }

        public string Country 
        {
            get => country;
            set => SetProperty(ref country, value);
        }

        /// <summary>
        /// Computed on each read by the ToTileCase string helper from the imported utils
        /// namespaces, not stored.
        /// </summary>
        public string CountryCapitalized => Country.ToTileCase();

        public string Workplace 
        {
            get => workplace;
            set => SetProperty(ref workplace, value);
        }

        public string Department
        {
            get => department;
            set => SetProperty(ref department, value);
        }

        public string LocalTime
        {
            get => localTime;
            set => SetProperty(ref localTime, value);
        }

        /// <summary>
        /// Plain concatenation, so "14:30" gives "14:30 h" and a null time gives just " h".
        /// </summary>
        public string LocalTimeWithText => localTime + " h";

        public string Switchboard 
        {
            get => switchboard;
            set => SetProperty(ref switchboard, value);
        }

        /// <summary>
        /// True when any of five numbers is present: long or short mobile, extension, freeset or
        /// switchboard. With only Switchboard "100" set, both flags below are false but this one is
        /// true.
        /// </summary>
        public bool ContainsAnyPhone => ContainsAnyMobile || ContainsAnyLandine || !string.IsNullOrEmpty(Switchboard);
        /// <summary>
        /// IsNullOrEmpty treats an empty string as absent, the same as null.
        /// </summary>
        public bool ContainsAnyMobile => !string.IsNullOrEmpty(longMobileNumber) || !string.IsNullOrEmpty(shortMobileNumber);
        /// <summary>
        /// The landline group is extension plus freeset; the switchboard is checked separately in
        /// ContainsAnyPhone.
        /// </summary>
        public bool ContainsAnyLandine => !string.IsNullOrEmpty(extension) || !string.IsNullOrEmpty(freeset);

        public PeopleDataItem(PeopleData peopleData)
        {
            // A null record returns early, leaving all strings null.
            if (peopleData == null)
                return;
            Name = peopleData.Name;
            Email = peopleData.Email;
            LongMobileNumber = peopleData.MovilLargo;
            ShortMobileNumber = peopleData.MovilCorto;
            Extension = peopleData.Extension;
            Freeset = peopleData.Freeset;
            Country = peopleData.NombrePais;
            Workplace = peopleData.CentroTrabajo;
            Department = peopleData.Departamento;
            LocalTime = peopleData.HoraLocal;
            // The photo is converted through RouterUtils.GetUriFromPath, the same way news images
            // are.
            UrlPhoto = RouterUtils.GetUriFromPath(peopleData.UrlFoto);
            Switchboard = peopleData.Centralita;
        }

    }
}
