/*
 * Sends and receives the same OnBoardingRegisterOpenAM type when registering.
 */
using System.Threading.Tasks;
using Brarovo.Solrivik.Service.Model;

namespace Brarovo.Solrivik.Service
{
    public interface IOnBoardingRegisterService
    {
        /// <summary>
        /// Registers an employee
        /// </summary>
        /// <param name="payload">Payload.</param>
        Task<OnBoardingRegisterOpenAM> RegisterEmployee(OnBoardingRegisterOpenAM payload);
    }
}
