/*
 * Carries one value, fixed at construction because the setter is private.
 */
namespace SymeBex.DomainModel.Messages
{
    public class UpdateMessage<T>
    {
        public UpdateMessage(T value)
        {
            Value = value;
        }

        public T Value { get; private set; }
    }
}
