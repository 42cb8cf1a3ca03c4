// Stand-in for the Boomlagoon JSON library, which src/Vuforia/ only names in a using directive.
namespace Boomlagoon.JSON
{
}
