/*
 * A named value kept on a client service: System variables are its properties, Temporary ones hold
 * the data of the current payment.
 */
namespace Garvifen.BusinessObjects
{
    public enum VariableType
    {
        System,
        Temporary
    }

    public class Variable
    {
        public Variable(string name, object value, VariableType type)
        {
            Name = name;
            Value = value;
            Type = type;
        }

        public string Name { get; }

        public object Value { get; }

        public VariableType Type { get; }
    }
}
