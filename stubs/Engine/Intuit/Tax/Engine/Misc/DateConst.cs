// Stand-in for the host tax engine: Intuit.Tax.Engine.Misc.DateConst, only what the modules call.
namespace Intuit.Tax.Engine.Misc
{
    /// <summary>Dates as serial day numbers (days since 30 Dec 1899), the form the R fields hold.</summary>
    public static class DateConst
    {
        public const int Dec01of1993 = 34304;
        public const int Dec01of1994 = 34669;
        public const int Dec01of2011 = 40878;
        public const int Dec01of2012 = 41244;
        public const int Dec01of2013 = 41609;
        public const int Dec31of1992 = 33969;
        public const int Dec31of2008 = 39813;
        public const int Dec31of2010 = 40543;
        public const int Dec31of2011 = 40908;
        public const int Dec31of2012 = 41274;
        public const int Dec31of2013 = 41639;
        public const int Dec31of2014 = 42004;
        public const int Dec31of2015 = 42369;
        public const int Dec31of2016 = 42735;
        public const int Feb27of2000 = 36583;
        public const int Jan01of1941 = 14977;
        public const int Jan01of1942 = 15342;
        public const int Jan01of1943 = 15707;
        public const int Jan01of1944 = 16072;
        public const int Jan01of1946 = 16803;
        public const int Jan01of1947 = 17168;
        public const int Jan01of1948 = 17533;
        public const int Jan01of1949 = 17899;
        public const int Jan01of1952 = 18994;
        public const int Jan01of1953 = 19360;
        public const int Jan01of1954 = 19725;
        public const int Jan01of1991 = 33239;
        public const int Jan01of1993 = 33970;
        public const int Jan01of1994 = 34335;
        public const int Jan01of1995 = 34700;
        public const int Jan01of1996 = 35065;
        public const int Jan01of2007 = 39083;
        public const int Jan01of2009 = 39814;
        public const int Jan01of2010 = 40179;
        public const int Jan01of2011 = 40544;
        public const int Jan01of2012 = 40909;
        public const int Jan01of2013 = 41275;
        public const int Jan01of2014 = 41640;
        public const int Jul01of1993 = 34151;
        public const int Jul01of1994 = 34516;
        public const int Jul01of1995 = 34881;
        public const int Jul01of1996 = 35247;
        public const int Jul01of2006 = 38899;
        public const int Jul01of2011 = 40725;
        public const int Jul01of2012 = 41091;
        public const int Jul01of2013 = 41456;
        public const int Jun01of1995 = 34851;
        public const int Jun01of1996 = 35217;
        public const int Jun01of1997 = 35582;
        public const int Jun15of2012 = 41075;
        public const int Jun15of2013 = 41440;
        public const int Jun30of2006 = 38898;
        public const int Jun30of2007 = 39263;
        public const int Jun30of2011 = 40724;
        public const int Jun30of2012 = 41090;
        public const int Jun30of2013 = 41455;
        public const int Jun30of2014 = 41820;
        public const int Mar19of2007 = 39160;
        public const int Mar31of2013 = 41364;
        public const int Mar31of2014 = 41729;
        public const int May01of2012 = 41030;
        public const int May01of2013 = 41395;
        public const int Nov30of2011 = 40877;
        public const int Nov30of2012 = 41243;
        public const int Nov30of2013 = 41608;
        public const int Oct18of2000 = 36817;
    }
}
