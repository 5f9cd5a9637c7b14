/*
 * Supports an address map. It joins an address and a city into one search string, geocodes a
 * string into positions with the Xamarin.Forms.Maps Geocoder, and shows a single pin on the map
 * passed to the constructor. The geocoder is created once and reused for every lookup.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Brarovo.Solrivik.Comun.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace Brarovo.Solrivik.Tablon.ViewModels
{
    public class TBAdvertisementFormViewModelMap
    {
        #region Properties
        private Geocoder geoCoder;

        public TablonMap AddressMap { get; set; }
        #endregion

        #region Constructor
        public TBAdvertisementFormViewModelMap(
            TablonMap addressMap)
        {
            geoCoder = new Geocoder();
            this.AddressMap = addressMap;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets address with format "address, city"
        /// </summary>
        /// <returns>Address string</returns>
        public string GetAddressString(
            string city, string address)
        {
            string addressResult = "";

            // Null and empty strings are treated alike. E.g. ("Town", "Main St 1") gives "Main St
            // 1, Town", a missing city gives just the address, a missing address gives just the
            // city, and both missing give an empty string.
            if ( ! string.IsNullOrEmpty(address) && ! string.IsNullOrEmpty(city))
            {
                addressResult = $"{address + ", " + city}"; 
            }
            else if (!string.IsNullOrEmpty(address))
            {
                addressResult = $"{address}";
            }
            else if (!string.IsNullOrEmpty(city))
            {
                addressResult = $"{city}";
            }
            return addressResult;
        }

        public async Task<IEnumerable<Position>> GetPositionForAddress(string address)
        {
            // The result is whatever the platform geocoder returns, and it may hold zero, one or
            // several positions.
            return await geoCoder.GetPositionsForAddressAsync(address);
        }

        /// <summary>
        ///  Add pin and scale map
        /// </summary>
        /// <param name="position">Position</param>
        public void UpdateMapWithPosition (Position position)
        {
            // Clearing first keeps exactly one pin on the map.
            AddressMap.Pins.Clear();
            AddressMap.Pins.Add(new Pin() { Position = position, Label = "" });
            // The move runs once, half a second later, because returning false stops the timer.
            // The region is centered on the pin with a 40 m radius.
            Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
            {
                AddressMap.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMeters(40)));
                return false;
            });
        }
        #endregion
    }


}
