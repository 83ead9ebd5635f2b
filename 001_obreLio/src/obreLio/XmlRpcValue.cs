namespace obreLio
{
}
