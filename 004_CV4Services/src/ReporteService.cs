/*
 * Produces report datasets for patients, clinical histories, consultations, incapacities and
 * account statements by passing each request to a ReporteDataProvider created with the service.
 * GetByCategoriaId instead filters the stored report definitions in memory.
 */
using System;
using System.Collections.Generic;
using CV4.Core.Entities;
using CV4.Data.DataProvider;
using CV4.Data.DataSets;
using CV4.Services.Interfaces;

namespace CV4.Services
{
    public class ReporteService : IReporteService
    {
        private readonly ReporteDataProvider _reporteDataProvider;

        public ReporteService()
        {
            _reporteDataProvider = new ReporteDataProvider();
        }

    

        public override ds_reporte ReportePacientes(int pacienteId)
        {
            return _reporteDataProvider.ReportePacientes(pacienteId);
        }


        public override ds_reporte ReporteHistoriaClinica(int pacienteId)
        {
            return _reporteDataProvider.ReporteHistoriaClinica(pacienteId);
        }

   
        public override ds_reporte GetConsulta(int consultaId)
        {
            return _reporteDataProvider.GetConsulta(consultaId);
        }


        public override ds_reporte ReporteIncapacidad(int pacienteId)
        {
            return _reporteDataProvider.ReporteIncapacidad(pacienteId);
        }


        public override ds_reporte ReporteEstadoDeCuenta(int pacienteId, DateTime startDate, DateTime endDate)
        {
            return _reporteDataProvider.ReporteEstadoDeCuenta(pacienteId, startDate, endDate);
        }


        public override IList<Reporte> GetByCategoriaId(int categoriaId)
        {
            // Loads every report and casts the result to List<Reporte>; an InvalidCastException
            // follows if Get() returns another collection type.
            var list = (List<Reporte>) Get();

            // Filters by category Id, so each report's Categoria must be set; a category with no
            // reports gives an empty list.
            return list.FindAll(x => x.Categoria.Id == categoriaId);
        }


    }

    
}
