// The Commanding files import System.Lang but use nothing from it; it is declared here so the
// import resolves.
namespace System.Lang
{
}
