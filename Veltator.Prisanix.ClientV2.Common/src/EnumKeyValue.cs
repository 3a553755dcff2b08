namespace Veltator.Prisanix.ClientV2
{
    /// <summary>
    /// An enum value as a picker item: its number, its name and its description.
    /// </summary>
    public class EnumKeyValue
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }

        public override string ToString()
        {
            return Description;
        }

        public override bool Equals(object obj)
        {
            return obj is EnumKeyValue other && other.ID == ID;
        }

        public override int GetHashCode()
        {
            return ID;
        }
    }
}
