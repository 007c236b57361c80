/*
 * Persists a receptionist together with the login account behind it, and deletes both together.
 * Save first stores a Usuario built from the receptionist's credential fields through
 * UsuarioService, then stores the receptionist itself under that user's Id. Remove deletes the
 * user account before the receptionist row.
 */
using CV4.Core.Entities;
using CV4.Data.DataProvider;

namespace CV4.Services.Interfaces
{
    public abstract class IRecepcionistaService: ServiceBase<Recepcionista, RecepcionistaDataProvider>
    {
        public virtual Recepcionista Save(Recepcionista recepcionista)
        {
            var serviceU = new UsuarioService();


            var usuario = new Usuario()
                {
                    Contrasena = recepcionista.Contrasena,
                    IsDeleted = 0,
                    NombreDeUsuario = recepcionista.NombreDeUsuario,
                    Status = recepcionista.Status,
                    Id = recepcionista.Id,
                    UsuarioTipo = recepcionista.UsuarioTipo
                };
            
            usuario = serviceU.Save(usuario);

            // Copying the saved user's Id back links the receptionist to the account, so a new
            // receptionist gets the Id that the user save produced.
            recepcionista.Id = usuario.Id;


            var dataProvider = new RecepcionistaDataProvider();

            // A RecepcionistaId of 0 marks a receptionist not yet stored, so it is added first and
            // the returned entity is then saved.
            if(recepcionista.RecepcionistaId == 0)
            {
                recepcionista = dataProvider.Add(recepcionista);
            }

            return dataProvider.Save(recepcionista);
        }

        public virtual void Remove(Recepcionista recepcionista)
        {
            var serviceU = new UsuarioService();
            // The user is looked up by the receptionist's Id; if none is found, only the
            // receptionist row is removed.
            var usuario = serviceU.Get(recepcionista.Id);
            if(usuario != null)
            {
                serviceU.Remove(usuario);
            }
            base.Remove(recepcionista);
        }
    }
}
