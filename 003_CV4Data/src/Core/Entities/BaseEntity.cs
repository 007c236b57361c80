/*
 * Holds the columns every stored row shares: a numeric Id, a creation date and a deletion flag.
 */
using System;

namespace CV4.Core.Entities
{
    public abstract class BaseEntity
    {
        public int Id { get; set; }
        public DateTime FechaDeCreacion { get; set; }
        public int IsDeleted { get; set; }
    }
}
