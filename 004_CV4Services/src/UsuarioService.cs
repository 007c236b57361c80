/*
 * Handles user accounts and their access to doctors' patient records through one
 * UsuarioDataProvider created with the service. It lists users by type, finds a user by name and
 * password, checks, adds and deletes access for a user and doctor pair, and supplies the user-type
 * list. IRecepcionistaService uses it to keep each receptionist's login account in step.
 */
using System.Collections.Generic;
using CV4.Core.Entities;
using CV4.Data.DataProvider;
using CV4.Data.DataSets;
using CV4.Services.Interfaces;
using System.Data;
using CV4.Core.Enums;

namespace CV4.Services
{
    public class UsuarioService : IUsuarioService
    {
        private readonly UsuarioDataProvider _usuarioDataProvider;

        public UsuarioService()
        {
            _usuarioDataProvider = new UsuarioDataProvider();
        }
        



        public IList<Usuario> Get(UsuarioTipo usuarioTipoEnum)
        {
            return _usuarioDataProvider.Get(usuarioTipoEnum);
        }


        public Usuario Get(string nombreDeUsuario, string contrasena)
        {
            // The user is matched on name and password together; the matching itself is done by
            // the provider.
            return _usuarioDataProvider.Get(nombreDeUsuario, contrasena);
        }


        public override bool UsuarioHasAccessToMedicosExpedientes(int usuarioId, int medicoId)
        {
            return _usuarioDataProvider.UsuarioHasAccessToMedicosExpedientes(usuarioId, medicoId);
        }


        public override void AddUsuarioAcceso(int usuarioId, int medicoId)
        {
            _usuarioDataProvider.AddUsuarioAcceso(usuarioId, medicoId);
        }


        public override bool DeleteUsuarioAcceso(int usuarioId, int medicoId)
        {
            // Returns the provider's result for removing the user's access to the doctor's
            // records.
            return _usuarioDataProvider.DeleteUsuarioAcceso(usuarioId,medicoId);
        }

        public DataSet GetUserTipoList()
        {
            return _usuarioDataProvider.GetUserTipoList();
        }
    }
    

}
