namespace Shared
{
    public class NucleusEnumerators
    {
        // The configuration types of the product's objects; the forms only pass them on as numbers.
        public enum Nucleus_Objects
        {
        }

        public enum GenealogyBuilderNodeTypes
        {
            /// <summary>
            /// First member with no initializer, so CharName equals 0.
            /// </summary>
            CharName
        }
    }
}
