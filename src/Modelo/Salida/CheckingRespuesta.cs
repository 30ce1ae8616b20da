/*
 * Carries the token and checking id that webCheckinMain puts into the checking URL.
 */
using Newtonsoft.Json;
using SQLite;

namespace MelmeVel.Modelo.Salida
{
    public class CheckingRespuesta
    {
        public string Token { get; set; }
        public int IdChecking { get; set; }
    }
}
