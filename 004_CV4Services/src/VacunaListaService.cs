/*
 * Adds no members; all behaviour comes from IVacunaListaService.
 */
using CV4.Services.Interfaces;

namespace CV4.Services
{
    public class VacunaListaService: IVacunaListaService
    {
    }
}
