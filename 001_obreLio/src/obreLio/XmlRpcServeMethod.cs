namespace ObreLio
{
}
