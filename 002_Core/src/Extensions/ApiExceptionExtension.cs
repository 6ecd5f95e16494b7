using System;
using System.Threading.Tasks;
using Core.DTOs.Api;
using Refit;

namespace Core.Extensions
{
    public static class ApiExceptionExtension
    {
        /// <summary>
        /// The server's error body as RecebeRespostaErroDTOApi; null when the body is empty or
        /// cannot be read as one, so the caller shows its generic text.
        /// </summary>
        public static async Task<RecebeRespostaErroDTOApi> CarregarErroAsync(this ApiException apiException)
        {
            try
            {
                return await apiException.GetContentAsAsync<RecebeRespostaErroDTOApi>();
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
