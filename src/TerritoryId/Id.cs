/*
 * Numbers the territories 1 to 18 in listed order, then Tutorial as 19 and Max as 20, so no member
 * is 0.
 */
namespace TerritoryId
{
    public enum Id
    {
        Hiromae = 1,
        Sendai = 2,
        Aizuwakamatsu = 3,
        Edo = 4,
        Odawara = 5,
        Tsutsujigasaki = 6,
        Kasugayama = 7,
        Kanazawa = 8,
        Nagoya = 9,
        Azuchi = 10,
        Osaka = 11,
        Himeji = 12,
        Matsue = 13,
        Hiroshima = 14,
        Matsuyama = 15,
        Fukuoka = 16,
        Nakatsu = 17,
        Kumamoto = 18,
        Tutorial = 19,
        Max = 20,
    }
}
