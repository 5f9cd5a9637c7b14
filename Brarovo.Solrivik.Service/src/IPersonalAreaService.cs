/*
 * Reads discount data as EconomicData, taking no parameters.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    public interface IPersonalAreaService
    {
        Task<EconomicData> GetDiscountData();
    }
}
