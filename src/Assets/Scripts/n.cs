internal class EmptyType
{
}
