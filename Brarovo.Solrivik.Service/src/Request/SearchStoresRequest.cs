/*
 * Builds a paged store search on top of BaseSearchRequest, requesting identifier, address,
 * contact, section, region and franchise data for each store. Unlike the person search, Variables
 * adds a fixed gpsMinDistance of 3 to the StoreSearchInput beside the search text.
 */
using System;
using Brarovo.Solrivik.Comun.Model;

namespace Brarovo.Solrivik.Service.Request
{
    public class SearchStoresRequest : BaseSearchRequest
    {
        public override string Query
        {
            get
            {
                // Count and offset are required, so the values from BaseSearchRequest are always
                // sent; IncrementPage on the base class moves to the next page.
                return @"query($count: Int!,$offset: Int!,$searchTerms: StoreSearchInput)
                                                {
                                                  stores(count:$count,offset:$offset,searchTerms: $searchTerms) {
                                                    workcenterId,
                                                     iconoCadena,
                                                     content,
                                                     phone,
                                                     street,
                                                     postalCode,
                                                     countryName,
                                                     seccionNino,
                                                     seccionCaballero,
                                                     seccionSenora,
                                                     mall,
                                                     street,
                                                     number,
                                                     regionName,
                                                     franchiseName,
                                                     locationName,
                                                     id,
                                                     storeName,
                                                     storeRegisterDate,
                                                     franchiseGroupName,
                                                     street,
                                                     abbreviated,
                                                     codigoTienda
                                                  }
                                                }";
            }
        }

        public override object Variables
        {
            get
            {
                // Count and Offset are read when Variables is accessed. With count 10, calling
                // IncrementPage and then reading Variables sends offset 10, and ResetPaging brings
                // it back to 0. GpsMinDistance is the same for every request.
                return new
                {
                    count = this.Count,
                    offset = this.Offset,
                    searchTerms = new
                    {
                        searchTerms = this.SearchTerm,
                        gpsMinDistance = 3
                    }
                };
            }
        }

        /// <summary>
        /// All arguments go to BaseSearchRequest; this class adds no state of its own.
        /// </summary>
        public SearchStoresRequest(int total, int count, int offset, String searchTerm) : base(total, count, offset, searchTerm)
        {
        }
    }
}
