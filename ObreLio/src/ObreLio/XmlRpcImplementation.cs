using System.Security.Cryptography;
using System.Web;

namespace ObreLio
{
}
