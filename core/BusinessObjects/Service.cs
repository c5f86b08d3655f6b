/*
 * A provider's service with the bounds of the amount it takes.
 */
namespace Garvifen.BusinessObjects
{
    public class Service
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public decimal? PayMin { get; set; }

        public decimal? PayMax { get; set; }
    }
}
