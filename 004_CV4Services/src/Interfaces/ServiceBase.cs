using System.Collections.Generic;
using CV4.Core.Entities;
using CV4.Data.DataProvider;

namespace CV4.Services.Interfaces
{
    /// <summary>
    /// Marks the classes that group services.
    /// </summary>
    public interface IService
    {
    }

    /// <summary>
    /// The calls every entity service passes to its data provider. Save adds a new entity
    /// (Id 0) first, so that the saved copy carries its new id.
    /// </summary>
    public abstract class ServiceBase<T, TProvider>
        where T : BaseEntity
        where TProvider : BaseDataProvider<T>, new()
    {
        protected readonly TProvider DataProvider = new TProvider();

        public virtual T Get(int id)
        {
            return DataProvider.Get(id);
        }

        public virtual IList<T> Get()
        {
            return DataProvider.Get();
        }

        public virtual T Save(T entity)
        {
            if (entity.Id == 0)
            {
                entity = DataProvider.Add(entity);
            }

            return DataProvider.Save(entity);
        }

        public virtual void Remove(T entity)
        {
            DataProvider.Remove(entity);
        }

        public virtual T Add(T entity)
        {
            return DataProvider.Add(entity);
        }
    }
}
