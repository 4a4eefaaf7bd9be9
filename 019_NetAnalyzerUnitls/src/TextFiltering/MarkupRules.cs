/*
 * Holds fixed string tables for filtering markup text and answers membership questions against
 * them. The type initializer fills five string lists (blockedTags, allowedAttributes,
 * dangerousUrls, restrictedKeywords, allowedTags), ten per-tag attribute lists and a table from
 * entity names to characters. Every string comes from StringTable.StringLookup.NMFJu5H1gW by
 * integer key. After initialization no method shown changes a table, so the query methods can be
 * called in any order. Most checks are exact, case-sensitive matches; IsRestrictedKeyword and
 * IsAllowedTagLowercase lower-case their argument first, and IsAllowedAttributeForTag combines a
 * per-tag list with the global attribute list for some tags.
 */
using System;
using System.Security.Cryptography;
using System.Collections;
using System.Linq;

namespace TextFiltering
{
    /// <summary>
    /// Declared without an access modifier, so the class is internal to its assembly, matching its
    /// internal query methods. Every member is static, so there is no instance state and all
    /// callers share the one set of tables built by the type initializer.
    /// </summary>
    class MarkupRules
    {
        /// <summary>
        /// Searched by IsBlockedTag using exact, case-sensitive equality. InitBlockedTags adds 29
        /// entries to it.
        /// </summary>
        static ArrayList blockedTags;

        /// <summary>
        /// Read directly by IsAllowedAttribute. IsAllowedAttributeForTag also requires a match here
        /// in three of its tag branches and uses this list alone in a fourth.
        /// </summary>
        static ArrayList allowedAttributes;

        /// <summary>
        /// Matched by IsDangerousUrl against the whole argument: an argument counts only when it
        /// equals an entry in full, not when it merely contains or starts with one.
        /// </summary>
        static ArrayList dangerousUrls;

        /// <summary>
        /// Searched by IsRestrictedKeyword after it lower-cases its argument, so an entry holding
        /// any upper-case letter can never be matched.
        /// </summary>
        static ArrayList restrictedKeywords;

        /// <summary>
        /// Searched by IsAllowedTagLowercase after it lower-cases its argument with the current
        /// culture, so entries must already be lower case to be found.
        /// </summary>
        static ArrayList allowedTags;

        /// <summary>
        /// The tagAttributesN lists are the per-tag attribute sets used by
        /// IsAllowedAttributeForTag. Each one is read in exactly one of its tag branches, and none
        /// is used anywhere else.
        /// </summary>
        static ArrayList tagAttributes1;

        /// <summary>
        /// Built from the same two lookup keys, in the same order, as tagAttributes3.
        /// </summary>
        static ArrayList tagAttributes2;

        static ArrayList tagAttributes3;

        /// <summary>
        /// Holds a single entry. Its branch in IsAllowedAttributeForTag checks only this list and
        /// does not also require a match in allowedAttributes.
        /// </summary>
        static ArrayList tagAttributes4;

        static ArrayList tagAttributes6;

        /// <summary>
        /// Built from the same six lookup keys, in the same order, as tagAttributes11.
        /// </summary>
        static ArrayList tagAttributes10;

        static ArrayList tagAttributes7;

        static ArrayList tagAttributes8;

        static ArrayList tagAttributes11;

        static ArrayList tagAttributes9;

        /// <summary>
        /// Maps entity names to the character each stands for. Keys use the default Hashtable
        /// comparer, which compares strings ordinally and case-sensitively. Every value is a boxed
        /// char.
        /// </summary>
        static Hashtable entities;

        /// <summary>
        /// Runs once, before the first access to any static member, so every query sees fully built
        /// tables. None of the Init methods reads a table built by another, so their order here can
        /// change without effect. If any of them throws, the runtime raises
        /// TypeInitializationException, and every later use of the class throws it again.
        /// </summary>
        static MarkupRules()
        {
            InitBlockedTags();
            InitAllowedAttributes();
            InitDangerousUrls();
            InitRestrictedKeywords();
            InitAllowedTags();
            // A single call fills all ten per-tag lists.
            InitTagAttributes();
            InitEntities();
        }

        /// <summary>
        /// The argument is lower-cased with the invariant culture before the lookup, so stored
        /// keywords must be lower case to ever match. A null argument throws NullReferenceException
        /// here.
        /// </summary>
        internal static bool IsRestrictedKeyword(string d)
        {
            return restrictedKeywords.Contains(d.ToLowerInvariant());
        }

        /// <summary>
        /// Exact, case-sensitive membership test with no case folding, unlike IsRestrictedKeyword.
        /// ArrayList.Contains tests each element with Equals, so the search is a linear scan. A
        /// null argument is compared like any other value rather than rejected.
        /// </summary>
        internal static bool IsAllowedAttribute(string d)
        {
            return allowedAttributes.Contains(d);
        }

        /// <summary>
        /// Exact, case-sensitive lookup. A tag name that differs from an entry only in letter case
        /// is not reported as blocked, so a caller that needs a case-insensitive result has to
        /// normalise the case before calling.
        /// </summary>
        internal static bool IsBlockedTag(string d)
        {
            return blockedTags.Contains(d);
        }

        /// <summary>
        /// Whole-string equality only, with no trimming, case folding or prefix test. For example,
        /// an argument carrying extra leading spaces or different letter case does not match the
        /// entry it otherwise equals.
        /// </summary>
        internal static bool IsDangerousUrl(string d)
        {
            return dangerousUrls.Contains(d);
        }

        /// <summary>
        /// Uses ToLower(), which follows the current culture, not the ToLowerInvariant used by
        /// IsRestrictedKeyword. Under a culture with special casing, such as Turkish, where 'I'
        /// lowers to a dotless 'ı', an upper-case argument may fail to reach its lower-case entry.
        /// A null argument throws NullReferenceException.
        /// </summary>
        internal static bool IsAllowedTagLowercase(string d)
        {
            return allowedTags.Contains(d.ToLower());
        }

        /// <summary>
        /// Decides whether attribute e may appear on tag d. The method compares d in turn against
        /// eleven strings fetched by key; the first one that is equal picks the rule, and if none
        /// is equal the result is false. Comparison is ordinal and case-sensitive. A null d equals
        /// none of them, so it yields false without throwing. Every call fetches the strings again
        /// through NMFJu5H1gW instead of caching them.
        /// </summary>
        internal static bool IsAllowedAttributeForTag(string d, string e)
        {
            // The first three branches require e in both the tag's own list and allowedAttributes.
            // For example, an attribute that is in tagAttributes1 but missing from
            // allowedAttributes gives false for this tag.
            if (d == StringTable.StringLookup.NMFJu5H1gW(38504))
                return tagAttributes1.Contains(e) && IsAllowedAttribute(e);
            if (d == StringTable.StringLookup.NMFJu5H1gW(38524))
                return tagAttributes2.Contains(e) && IsAllowedAttribute(e);
            if (d == StringTable.StringLookup.NMFJu5H1gW(38532))
                return tagAttributes3.Contains(e) && IsAllowedAttribute(e);
            // From here on, except for the next branch, only the per-tag list decides, and
            // allowedAttributes is not consulted.
            if (d == StringTable.StringLookup.NMFJu5H1gW(38540))
                return tagAttributes4.Contains(e);
            // This tag has no list of its own, so any attribute found in allowedAttributes is
            // accepted for it.
            if (d == StringTable.StringLookup.NMFJu5H1gW(38548))
                return IsAllowedAttribute(e);
            // The remaining branches differ only in which per-tag list they search, so each tag's
            // permitted attributes are changed by editing the matching InitTagAttributes block.
            if (d == StringTable.StringLookup.NMFJu5H1gW(38554))
                return tagAttributes6.Contains(e);
            if (d == StringTable.StringLookup.NMFJu5H1gW(38568))
                return tagAttributes7.Contains(e);
            if (d == StringTable.StringLookup.NMFJu5H1gW(38582))
                return tagAttributes8.Contains(e);
            if (d == StringTable.StringLookup.NMFJu5H1gW(38596))
                return tagAttributes9.Contains(e);
            if (d == StringTable.StringLookup.NMFJu5H1gW(38604))
                return tagAttributes10.Contains(e);
            if (d == StringTable.StringLookup.NMFJu5H1gW(38612))
                return tagAttributes11.Contains(e);
            // A tag that matches no branch gets no attributes at all.
            return false;
        }

        /// <summary>
        /// Gives the same result as entities.Contains(d). Names are matched exactly, so a name
        /// spelled with different letter case is not found. Hashtable.Contains throws
        /// ArgumentNullException for a null key.
        /// </summary>
        internal static bool IsNamedEntity(string d)
        {
            if (entities.Contains(d))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns the stored character for a known name and '\0' otherwise. No entry added in
        /// InitEntities maps to '\0', so a '\0' result always means the name is unknown. The
        /// unboxing cast to char succeeds because every value added is a char literal. For example,
        /// the name stored under key 39678 yields '&amp;'. A null argument throws
        /// ArgumentNullException from Contains.
        /// </summary>
        internal static char GetEntityChar(string d)
        {
            // Contains and then the indexer make two hash lookups per call. The check comes first
            // because the indexer returns null for a missing key, and unboxing that null to char
            // would throw.
            if (entities.Contains(d))
                return (char)entities[d];
            else
                return '\0';
        }
        /// <summary>
        /// Fills blockedTags with 29 strings. ArrayList keeps both duplicates and insertion order,
        /// and neither changes what Contains returns.
        /// </summary>
        private static void InitBlockedTags()
        {
            blockedTags = new System.Collections.ArrayList();
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38620));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38626));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38638));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38656));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38674));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38680));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38690));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38700));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38716));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38728));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38738));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(33856));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(27852));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38748));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38754));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38764));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38774));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38788));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38804));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(740));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38810));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(33700));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38822));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38834));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38850));
            // The keys used here and on the next line are also used in InitEntities, so both
            // tables are filled from the same lookup entries.
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(34310));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38866));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38876));
            blockedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38882));
        }

        /// <summary>
        /// Fills allowedAttributes with 33 strings. It includes the two keys that make up
        /// tagAttributes2 and tagAttributes3, so the two-list check in those branches of
        /// IsAllowedAttributeForTag can pass.
        /// </summary>
        private static void InitAllowedAttributes()
        {
            allowedAttributes = new System.Collections.ArrayList();
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38892));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38916));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38928));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(34256));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38946));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38524));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38958));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38968));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38978));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38532));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38986));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38998));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(39006));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(39014));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(39022));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(39030));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(39038));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(37200));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38540));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(33076));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(39046));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38548));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(39054));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(39064));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38554));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38604));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(39078));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38568));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38612));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38582));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(38596));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(39098));
            allowedAttributes.Add(StringTable.StringLookup.NMFJu5H1gW(39106));
        }

        /// <summary>
        /// Fills restrictedKeywords with 13 strings. Because IsRestrictedKeyword lower-cases its
        /// argument before searching, only entries that are already lower case can ever match. Two
        /// of these keys also appear in dangerousUrls.
        /// </summary>
        private static void InitRestrictedKeywords()
        {
            restrictedKeywords = new System.Collections.ArrayList();
            restrictedKeywords.Add(StringTable.StringLookup.NMFJu5H1gW(39114));
            restrictedKeywords.Add(StringTable.StringLookup.NMFJu5H1gW(39126));
            restrictedKeywords.Add(StringTable.StringLookup.NMFJu5H1gW(39138));
            restrictedKeywords.Add(StringTable.StringLookup.NMFJu5H1gW(39158));
            restrictedKeywords.Add(StringTable.StringLookup.NMFJu5H1gW(39166));
            restrictedKeywords.Add(StringTable.StringLookup.NMFJu5H1gW(39176));
            restrictedKeywords.Add(StringTable.StringLookup.NMFJu5H1gW(39190));
            restrictedKeywords.Add(StringTable.StringLookup.NMFJu5H1gW(39198));
            restrictedKeywords.Add(StringTable.StringLookup.NMFJu5H1gW(39208));
            restrictedKeywords.Add(StringTable.StringLookup.NMFJu5H1gW(39222));
            restrictedKeywords.Add(StringTable.StringLookup.NMFJu5H1gW(34608));
            restrictedKeywords.Add(StringTable.StringLookup.NMFJu5H1gW(39240));
            restrictedKeywords.Add(StringTable.StringLookup.NMFJu5H1gW(39252));
        }

        /// <summary>
        /// Fills dangerousUrls with 18 strings, each compared by IsDangerousUrl as a whole value.
        /// Key 38504 here is also the first key tested in IsAllowedAttributeForTag and is an entry
        /// in allowedTags.
        /// </summary>
        private static void InitDangerousUrls()
        {
            dangerousUrls = new System.Collections.ArrayList();
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(39266));
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(39126));
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(39138));
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(38504));
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(39282));
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(39302));
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(39322));
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(39334));
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(39350));
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(39360));
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(39380));
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(39400));
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(39416));
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(39436));
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(39452));
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(39468));
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(27838));
            dangerousUrls.Add(StringTable.StringLookup.NMFJu5H1gW(39484));
        }

        /// <summary>
        /// Fills allowedTags with 14 strings. Besides three other keys, it holds all eleven keys
        /// that IsAllowedAttributeForTag compares d against.
        /// </summary>
        private static void InitAllowedTags()
        {
            allowedTags = new System.Collections.ArrayList();
            allowedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38916));
            allowedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38504));
            allowedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38524));
            allowedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38532));
            allowedTags.Add(StringTable.StringLookup.NMFJu5H1gW(39322));
            allowedTags.Add(StringTable.StringLookup.NMFJu5H1gW(37200));
            allowedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38540));
            allowedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38548));
            allowedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38554));
            allowedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38604));
            allowedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38568));
            allowedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38582));
            allowedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38612));
            allowedTags.Add(StringTable.StringLookup.NMFJu5H1gW(38596));
        }

        /// <summary>
        /// Each per-tag list is created just before its entries are added, so each block is
        /// self-contained. The blocks are not in the numeric order of the field names, which has no
        /// effect because IsAllowedAttributeForTag reads each list by its field.
        /// </summary>
        private static void InitTagAttributes()
        {
            tagAttributes1 = new System.Collections.ArrayList();
            tagAttributes1.Add(StringTable.StringLookup.NMFJu5H1gW(38504));
            tagAttributes1.Add(StringTable.StringLookup.NMFJu5H1gW(38596));
            tagAttributes1.Add(StringTable.StringLookup.NMFJu5H1gW(38582));
            tagAttributes1.Add(StringTable.StringLookup.NMFJu5H1gW(38568));
            tagAttributes1.Add(StringTable.StringLookup.NMFJu5H1gW(38554));
            tagAttributes2 = new System.Collections.ArrayList();
            tagAttributes2.Add(StringTable.StringLookup.NMFJu5H1gW(38524));
            tagAttributes2.Add(StringTable.StringLookup.NMFJu5H1gW(38532));
            tagAttributes3 = new System.Collections.ArrayList();
            tagAttributes3.Add(StringTable.StringLookup.NMFJu5H1gW(38524));
            tagAttributes3.Add(StringTable.StringLookup.NMFJu5H1gW(38532));
            // Single-entry list, read by a branch that checks no other list.
            tagAttributes4 = new System.Collections.ArrayList();
            tagAttributes4.Add(StringTable.StringLookup.NMFJu5H1gW(38540));
            tagAttributes6 = new System.Collections.ArrayList();
            tagAttributes6.Add(StringTable.StringLookup.NMFJu5H1gW(38554));
            tagAttributes6.Add(StringTable.StringLookup.NMFJu5H1gW(38582));
            tagAttributes6.Add(StringTable.StringLookup.NMFJu5H1gW(38568));
            tagAttributes9 = new System.Collections.ArrayList();
            tagAttributes9.Add(StringTable.StringLookup.NMFJu5H1gW(38582));
            tagAttributes9.Add(StringTable.StringLookup.NMFJu5H1gW(38568));
            tagAttributes9.Add(StringTable.StringLookup.NMFJu5H1gW(38554));
            tagAttributes9.Add(StringTable.StringLookup.NMFJu5H1gW(38596));
            // tagAttributes10 and tagAttributes11 get the same six keys in the same order, so the
            // two tags they serve accept the same attributes.
            tagAttributes10 = new System.Collections.ArrayList();
            tagAttributes10.Add(StringTable.StringLookup.NMFJu5H1gW(38604));
            tagAttributes10.Add(StringTable.StringLookup.NMFJu5H1gW(38612));
            tagAttributes10.Add(StringTable.StringLookup.NMFJu5H1gW(38596));
            tagAttributes10.Add(StringTable.StringLookup.NMFJu5H1gW(38554));
            tagAttributes10.Add(StringTable.StringLookup.NMFJu5H1gW(38568));
            tagAttributes10.Add(StringTable.StringLookup.NMFJu5H1gW(38582));
            tagAttributes11 = new System.Collections.ArrayList();
            tagAttributes11.Add(StringTable.StringLookup.NMFJu5H1gW(38604));
            tagAttributes11.Add(StringTable.StringLookup.NMFJu5H1gW(38612));
            tagAttributes11.Add(StringTable.StringLookup.NMFJu5H1gW(38596));
            tagAttributes11.Add(StringTable.StringLookup.NMFJu5H1gW(38554));
            tagAttributes11.Add(StringTable.StringLookup.NMFJu5H1gW(38568));
            tagAttributes11.Add(StringTable.StringLookup.NMFJu5H1gW(38582));
            // tagAttributes8 and tagAttributes7 share their first key and differ in their second.
            tagAttributes8 = new System.Collections.ArrayList();
            tagAttributes8.Add(StringTable.StringLookup.NMFJu5H1gW(38554));
            tagAttributes8.Add(StringTable.StringLookup.NMFJu5H1gW(38568));
            tagAttributes7 = new System.Collections.ArrayList();
            tagAttributes7.Add(StringTable.StringLookup.NMFJu5H1gW(38554));
            tagAttributes7.Add(StringTable.StringLookup.NMFJu5H1gW(38582));
        }

        /// <summary>
        /// Fills entities with name-to-character pairs. The Hashtable indexer overwrites an
        /// existing key instead of throwing, as Hashtable.Add would, so if two lookups return the
        /// same name the later character is kept.
        /// </summary>
        private static void InitEntities()
        {
            entities = new System.Collections.Hashtable();
            // Values are char, not string, so each entity decodes to exactly one UTF-16 code unit.
            // GetEntityChar relies on this for its unboxing cast.
            entities[StringTable.StringLookup.NMFJu5H1gW(39498)] = 'Á';
            entities[StringTable.StringLookup.NMFJu5H1gW(39514)] = 'á';
            entities[StringTable.StringLookup.NMFJu5H1gW(39530)] = 'Â';
            entities[StringTable.StringLookup.NMFJu5H1gW(39544)] = 'â';
            entities[StringTable.StringLookup.NMFJu5H1gW(39558)] = '´';
            entities[StringTable.StringLookup.NMFJu5H1gW(39572)] = 'Æ';
            entities[StringTable.StringLookup.NMFJu5H1gW(39586)] = 'æ';
            entities[StringTable.StringLookup.NMFJu5H1gW(39600)] = 'À';
            entities[StringTable.StringLookup.NMFJu5H1gW(39616)] = 'à';
            entities[StringTable.StringLookup.NMFJu5H1gW(39632)] = 'ℵ';
            entities[StringTable.StringLookup.NMFJu5H1gW(39650)] = 'Α';
            entities[StringTable.StringLookup.NMFJu5H1gW(39664)] = 'α';
            entities[StringTable.StringLookup.NMFJu5H1gW(39678)] = '&';
            entities[StringTable.StringLookup.NMFJu5H1gW(39688)] = '∧';
            entities[StringTable.StringLookup.NMFJu5H1gW(39698)] = '∠';
            entities[StringTable.StringLookup.NMFJu5H1gW(39708)] = 'Å';
            entities[StringTable.StringLookup.NMFJu5H1gW(39722)] = 'å';
            entities[StringTable.StringLookup.NMFJu5H1gW(39736)] = '≈';
            entities[StringTable.StringLookup.NMFJu5H1gW(39750)] = 'Ã';
            entities[StringTable.StringLookup.NMFJu5H1gW(39766)] = 'ã';
            entities[StringTable.StringLookup.NMFJu5H1gW(39782)] = 'Ä';
            entities[StringTable.StringLookup.NMFJu5H1gW(39794)] = 'ä';
            entities[StringTable.StringLookup.NMFJu5H1gW(39806)] = '„';
            entities[StringTable.StringLookup.NMFJu5H1gW(39820)] = 'Β';
            entities[StringTable.StringLookup.NMFJu5H1gW(39832)] = 'β';
            entities[StringTable.StringLookup.NMFJu5H1gW(39844)] = '¦';
            entities[StringTable.StringLookup.NMFJu5H1gW(39860)] = '•';
            entities[StringTable.StringLookup.NMFJu5H1gW(39872)] = '∩';
            entities[StringTable.StringLookup.NMFJu5H1gW(39882)] = 'Ç';
            entities[StringTable.StringLookup.NMFJu5H1gW(39898)] = 'ç';
            entities[StringTable.StringLookup.NMFJu5H1gW(39914)] = '¢';
            entities[StringTable.StringLookup.NMFJu5H1gW(39926)] = 'Χ';
            entities[StringTable.StringLookup.NMFJu5H1gW(39936)] = 'χ';
            entities[StringTable.StringLookup.NMFJu5H1gW(39946)] = 'ˆ';
            entities[StringTable.StringLookup.NMFJu5H1gW(39958)] = '♣';
            entities[StringTable.StringLookup.NMFJu5H1gW(39972)] = '≅';
            entities[StringTable.StringLookup.NMFJu5H1gW(39984)] = '©';
            entities[StringTable.StringLookup.NMFJu5H1gW(39996)] = '↵';
            entities[StringTable.StringLookup.NMFJu5H1gW(40010)] = '∪';
            entities[StringTable.StringLookup.NMFJu5H1gW(40020)] = '¤';
            entities[StringTable.StringLookup.NMFJu5H1gW(40036)] = '†';
            entities[StringTable.StringLookup.NMFJu5H1gW(40052)] = '‡';
            entities[StringTable.StringLookup.NMFJu5H1gW(40068)] = '↓';
            entities[StringTable.StringLookup.NMFJu5H1gW(40080)] = '⇓';
            entities[StringTable.StringLookup.NMFJu5H1gW(40092)] = '°';
            entities[StringTable.StringLookup.NMFJu5H1gW(40102)] = 'Δ';
            entities[StringTable.StringLookup.NMFJu5H1gW(40116)] = 'δ';
            entities[StringTable.StringLookup.NMFJu5H1gW(40130)] = '♦';
            entities[StringTable.StringLookup.NMFJu5H1gW(40144)] = '÷';
            entities[StringTable.StringLookup.NMFJu5H1gW(40160)] = 'É';
            entities[StringTable.StringLookup.NMFJu5H1gW(40176)] = 'é';
            entities[StringTable.StringLookup.NMFJu5H1gW(40192)] = 'Ê';
            entities[StringTable.StringLookup.NMFJu5H1gW(40206)] = 'ê';
            entities[StringTable.StringLookup.NMFJu5H1gW(40220)] = 'È';
            entities[StringTable.StringLookup.NMFJu5H1gW(40236)] = 'è';
            entities[StringTable.StringLookup.NMFJu5H1gW(40252)] = '∅';
            entities[StringTable.StringLookup.NMFJu5H1gW(40266)] = '\u2003';
            entities[StringTable.StringLookup.NMFJu5H1gW(40278)] = '\u2002';
            entities[StringTable.StringLookup.NMFJu5H1gW(40290)] = 'Ε';
            entities[StringTable.StringLookup.NMFJu5H1gW(40308)] = 'ε';
            entities[StringTable.StringLookup.NMFJu5H1gW(40326)] = '≡';
            entities[StringTable.StringLookup.NMFJu5H1gW(40340)] = 'Η';
            entities[StringTable.StringLookup.NMFJu5H1gW(40350)] = 'η';
            entities[StringTable.StringLookup.NMFJu5H1gW(40360)] = 'Ð';
            entities[StringTable.StringLookup.NMFJu5H1gW(40370)] = 'ð';
            entities[StringTable.StringLookup.NMFJu5H1gW(40380)] = 'Ë';
            entities[StringTable.StringLookup.NMFJu5H1gW(40392)] = 'ë';
            entities[StringTable.StringLookup.NMFJu5H1gW(40404)] = '€';
            entities[StringTable.StringLookup.NMFJu5H1gW(40416)] = '∃';
            entities[StringTable.StringLookup.NMFJu5H1gW(40430)] = 'ƒ';
            entities[StringTable.StringLookup.NMFJu5H1gW(40442)] = '∀';
            entities[StringTable.StringLookup.NMFJu5H1gW(40458)] = '½';
            entities[StringTable.StringLookup.NMFJu5H1gW(40474)] = '¼';
            entities[StringTable.StringLookup.NMFJu5H1gW(40490)] = '¾';
            entities[StringTable.StringLookup.NMFJu5H1gW(40506)] = '⁄';
            entities[StringTable.StringLookup.NMFJu5H1gW(40520)] = 'Γ';
            entities[StringTable.StringLookup.NMFJu5H1gW(40534)] = 'γ';
            entities[StringTable.StringLookup.NMFJu5H1gW(40548)] = '≥';
            entities[StringTable.StringLookup.NMFJu5H1gW(40556)] = '>';
            entities[StringTable.StringLookup.NMFJu5H1gW(40564)] = '↔';
            entities[StringTable.StringLookup.NMFJu5H1gW(40576)] = '⇔';
            entities[StringTable.StringLookup.NMFJu5H1gW(40588)] = '♥';
            entities[StringTable.StringLookup.NMFJu5H1gW(40604)] = '…';
            entities[StringTable.StringLookup.NMFJu5H1gW(40620)] = 'Í';
            entities[StringTable.StringLookup.NMFJu5H1gW(40636)] = 'í';
            entities[StringTable.StringLookup.NMFJu5H1gW(40652)] = 'Î';
            entities[StringTable.StringLookup.NMFJu5H1gW(40666)] = 'î';
            entities[StringTable.StringLookup.NMFJu5H1gW(40680)] = '¡';
            entities[StringTable.StringLookup.NMFJu5H1gW(40694)] = 'Ì';
            entities[StringTable.StringLookup.NMFJu5H1gW(40710)] = 'ì';
            entities[StringTable.StringLookup.NMFJu5H1gW(40726)] = 'ℑ';
            entities[StringTable.StringLookup.NMFJu5H1gW(40740)] = '∞';
            entities[StringTable.StringLookup.NMFJu5H1gW(40754)] = '∫';
            entities[StringTable.StringLookup.NMFJu5H1gW(40764)] = 'Ι';
            entities[StringTable.StringLookup.NMFJu5H1gW(40776)] = 'ι';
            entities[StringTable.StringLookup.NMFJu5H1gW(40788)] = '¿';
            entities[StringTable.StringLookup.NMFJu5H1gW(40804)] = '∈';
            entities[StringTable.StringLookup.NMFJu5H1gW(40816)] = 'Ï';
            entities[StringTable.StringLookup.NMFJu5H1gW(40828)] = 'ï';
            entities[StringTable.StringLookup.NMFJu5H1gW(40840)] = 'Κ';
            entities[StringTable.StringLookup.NMFJu5H1gW(40854)] = 'κ';
            entities[StringTable.StringLookup.NMFJu5H1gW(40868)] = 'Λ';
            entities[StringTable.StringLookup.NMFJu5H1gW(40884)] = 'λ';
            entities[StringTable.StringLookup.NMFJu5H1gW(40900)] = '〈';
            entities[StringTable.StringLookup.NMFJu5H1gW(40912)] = '«';
            entities[StringTable.StringLookup.NMFJu5H1gW(40926)] = '←';
            entities[StringTable.StringLookup.NMFJu5H1gW(40938)] = '⇐';
            entities[StringTable.StringLookup.NMFJu5H1gW(40950)] = '⌈';
            entities[StringTable.StringLookup.NMFJu5H1gW(40964)] = '“';
            entities[StringTable.StringLookup.NMFJu5H1gW(40978)] = '≤';
            entities[StringTable.StringLookup.NMFJu5H1gW(40986)] = '⌊';
            entities[StringTable.StringLookup.NMFJu5H1gW(41002)] = '∗';
            entities[StringTable.StringLookup.NMFJu5H1gW(41018)] = '◊';
            entities[StringTable.StringLookup.NMFJu5H1gW(41028)] = '\u200E';
            entities[StringTable.StringLookup.NMFJu5H1gW(41038)] = '‹';
            entities[StringTable.StringLookup.NMFJu5H1gW(41054)] = '‘';
            entities[StringTable.StringLookup.NMFJu5H1gW(41068)] = '<';
            entities[StringTable.StringLookup.NMFJu5H1gW(41076)] = '¯';
            entities[StringTable.StringLookup.NMFJu5H1gW(41088)] = '—';
            entities[StringTable.StringLookup.NMFJu5H1gW(41102)] = 'µ';
            entities[StringTable.StringLookup.NMFJu5H1gW(41116)] = '·';
            entities[StringTable.StringLookup.NMFJu5H1gW(41132)] = '−';
            entities[StringTable.StringLookup.NMFJu5H1gW(41146)] = 'Μ';
            entities[StringTable.StringLookup.NMFJu5H1gW(41154)] = 'μ';
            entities[StringTable.StringLookup.NMFJu5H1gW(41162)] = '∇';
            // U+00A0, the no-break space, which differs from an ordinary space when text is
            // compared or split on whitespace.
            entities[StringTable.StringLookup.NMFJu5H1gW(41176)] = '\u00A0';
            entities[StringTable.StringLookup.NMFJu5H1gW(41188)] = '–';
            entities[StringTable.StringLookup.NMFJu5H1gW(41202)] = '≠';
            entities[StringTable.StringLookup.NMFJu5H1gW(41210)] = '∋';
            entities[StringTable.StringLookup.NMFJu5H1gW(41218)] = '¬';
            entities[StringTable.StringLookup.NMFJu5H1gW(41228)] = '∉';
            entities[StringTable.StringLookup.NMFJu5H1gW(41242)] = '⊄';
            entities[StringTable.StringLookup.NMFJu5H1gW(41254)] = 'Ñ';
            entities[StringTable.StringLookup.NMFJu5H1gW(41270)] = 'ñ';
            entities[StringTable.StringLookup.NMFJu5H1gW(41286)] = 'Ν';
            entities[StringTable.StringLookup.NMFJu5H1gW(41294)] = 'ν';
            entities[StringTable.StringLookup.NMFJu5H1gW(41302)] = 'Ó';
            entities[StringTable.StringLookup.NMFJu5H1gW(41318)] = 'ô';
            entities[StringTable.StringLookup.NMFJu5H1gW(41332)] = 'Œ';
            entities[StringTable.StringLookup.NMFJu5H1gW(41346)] = 'œ';
            entities[StringTable.StringLookup.NMFJu5H1gW(41360)] = 'Ò';
            entities[StringTable.StringLookup.NMFJu5H1gW(41376)] = 'ò';
            entities[StringTable.StringLookup.NMFJu5H1gW(41392)] = '‾';
            entities[StringTable.StringLookup.NMFJu5H1gW(41406)] = 'Ω';
            entities[StringTable.StringLookup.NMFJu5H1gW(41420)] = 'ω';
            entities[StringTable.StringLookup.NMFJu5H1gW(41434)] = 'Ο';
            entities[StringTable.StringLookup.NMFJu5H1gW(41452)] = 'ο';
            entities[StringTable.StringLookup.NMFJu5H1gW(41470)] = '⊕';
            entities[StringTable.StringLookup.NMFJu5H1gW(41484)] = '∨';
            entities[StringTable.StringLookup.NMFJu5H1gW(41492)] = 'ª';
            entities[StringTable.StringLookup.NMFJu5H1gW(41504)] = 'º';
            entities[StringTable.StringLookup.NMFJu5H1gW(41516)] = 'Ø';
            entities[StringTable.StringLookup.NMFJu5H1gW(41532)] = 'ø';
            entities[StringTable.StringLookup.NMFJu5H1gW(41548)] = 'Õ';
            entities[StringTable.StringLookup.NMFJu5H1gW(41564)] = 'õ';
            entities[StringTable.StringLookup.NMFJu5H1gW(41580)] = '⊗';
            entities[StringTable.StringLookup.NMFJu5H1gW(41596)] = 'Ö';
            entities[StringTable.StringLookup.NMFJu5H1gW(41608)] = 'ö';
            entities[StringTable.StringLookup.NMFJu5H1gW(41620)] = '¶';
            entities[StringTable.StringLookup.NMFJu5H1gW(41632)] = '∂';
            entities[StringTable.StringLookup.NMFJu5H1gW(41644)] = '‰';
            entities[StringTable.StringLookup.NMFJu5H1gW(41660)] = '⊥';
            entities[StringTable.StringLookup.NMFJu5H1gW(41672)] = 'Φ';
            entities[StringTable.StringLookup.NMFJu5H1gW(41682)] = 'φ';
            entities[StringTable.StringLookup.NMFJu5H1gW(41692)] = 'π';
            entities[StringTable.StringLookup.NMFJu5H1gW(41700)] = 'ϖ';
            entities[StringTable.StringLookup.NMFJu5H1gW(41710)] = '±';
            entities[StringTable.StringLookup.NMFJu5H1gW(41726)] = '£';
            entities[StringTable.StringLookup.NMFJu5H1gW(41740)] = '′';
            entities[StringTable.StringLookup.NMFJu5H1gW(41754)] = '″';
            entities[StringTable.StringLookup.NMFJu5H1gW(41768)] = '∏';
            entities[StringTable.StringLookup.NMFJu5H1gW(41780)] = '∝';
            entities[StringTable.StringLookup.NMFJu5H1gW(41792)] = 'Ψ';
            entities[StringTable.StringLookup.NMFJu5H1gW(41802)] = 'ψ';
            entities[StringTable.StringLookup.NMFJu5H1gW(41812)] = '"';
            entities[StringTable.StringLookup.NMFJu5H1gW(41824)] = '√';
            entities[StringTable.StringLookup.NMFJu5H1gW(41838)] = '〉';
            entities[StringTable.StringLookup.NMFJu5H1gW(41850)] = '»';
            entities[StringTable.StringLookup.NMFJu5H1gW(41864)] = '→';
            entities[StringTable.StringLookup.NMFJu5H1gW(41876)] = '⇒';
            entities[StringTable.StringLookup.NMFJu5H1gW(41888)] = '⌉';
            entities[StringTable.StringLookup.NMFJu5H1gW(41902)] = '”';
            entities[StringTable.StringLookup.NMFJu5H1gW(41916)] = 'ℜ';
            entities[StringTable.StringLookup.NMFJu5H1gW(41928)] = '®';
            entities[StringTable.StringLookup.NMFJu5H1gW(41938)] = '⌋';
            entities[StringTable.StringLookup.NMFJu5H1gW(41954)] = 'Ρ';
            entities[StringTable.StringLookup.NMFJu5H1gW(41964)] = 'ρ';
            entities[StringTable.StringLookup.NMFJu5H1gW(41974)] = '\u200F';
            entities[StringTable.StringLookup.NMFJu5H1gW(41984)] = '›';
            entities[StringTable.StringLookup.NMFJu5H1gW(42000)] = '’';
            entities[StringTable.StringLookup.NMFJu5H1gW(42014)] = '‚';
            entities[StringTable.StringLookup.NMFJu5H1gW(42028)] = 'Š';
            entities[StringTable.StringLookup.NMFJu5H1gW(42044)] = 'š';
            entities[StringTable.StringLookup.NMFJu5H1gW(42060)] = '⋅';
            entities[StringTable.StringLookup.NMFJu5H1gW(42072)] = '§';
            entities[StringTable.StringLookup.NMFJu5H1gW(42084)] = '\u00AD';
            entities[StringTable.StringLookup.NMFJu5H1gW(42094)] = 'Σ';
            entities[StringTable.StringLookup.NMFJu5H1gW(42108)] = 'σ';
            entities[StringTable.StringLookup.NMFJu5H1gW(42122)] = 'ς';
            entities[StringTable.StringLookup.NMFJu5H1gW(42138)] = '∼';
            entities[StringTable.StringLookup.NMFJu5H1gW(42148)] = '♠';
            // This key is also passed in InitBlockedTags, and the key at the next marked entry
            // likewise.
            entities[StringTable.StringLookup.NMFJu5H1gW(34310)] = '⊂';
            entities[StringTable.StringLookup.NMFJu5H1gW(42164)] = '⊆';
            entities[StringTable.StringLookup.NMFJu5H1gW(42176)] = '∑';
            entities[StringTable.StringLookup.NMFJu5H1gW(38866)] = '⊃';
            entities[StringTable.StringLookup.NMFJu5H1gW(42186)] = '¹';
            entities[StringTable.StringLookup.NMFJu5H1gW(42198)] = '²';
            entities[StringTable.StringLookup.NMFJu5H1gW(42210)] = '³';
            entities[StringTable.StringLookup.NMFJu5H1gW(42222)] = '⊇';
            entities[StringTable.StringLookup.NMFJu5H1gW(42234)] = 'ß';
            entities[StringTable.StringLookup.NMFJu5H1gW(42248)] = 'Τ';
            entities[StringTable.StringLookup.NMFJu5H1gW(42258)] = 'τ';
            entities[StringTable.StringLookup.NMFJu5H1gW(42268)] = '∴';
            entities[StringTable.StringLookup.NMFJu5H1gW(42284)] = 'Θ';
            entities[StringTable.StringLookup.NMFJu5H1gW(42298)] = 'θ';
            entities[StringTable.StringLookup.NMFJu5H1gW(42312)] = 'ϑ';
            entities[StringTable.StringLookup.NMFJu5H1gW(42332)] = '\u2009';
            entities[StringTable.StringLookup.NMFJu5H1gW(42348)] = 'Þ';
            entities[StringTable.StringLookup.NMFJu5H1gW(42362)] = 'þ';
            entities[StringTable.StringLookup.NMFJu5H1gW(42376)] = '˜';
            entities[StringTable.StringLookup.NMFJu5H1gW(42390)] = '×';
            entities[StringTable.StringLookup.NMFJu5H1gW(42404)] = '™';
            entities[StringTable.StringLookup.NMFJu5H1gW(42418)] = 'Ú';
            entities[StringTable.StringLookup.NMFJu5H1gW(42434)] = 'ú';
            entities[StringTable.StringLookup.NMFJu5H1gW(42450)] = '↑';
            entities[StringTable.StringLookup.NMFJu5H1gW(42462)] = '⇑';
            entities[StringTable.StringLookup.NMFJu5H1gW(42474)] = 'Û';
            entities[StringTable.StringLookup.NMFJu5H1gW(42488)] = 'û';
            entities[StringTable.StringLookup.NMFJu5H1gW(42502)] = 'Ù';
            entities[StringTable.StringLookup.NMFJu5H1gW(42518)] = 'ù';
            entities[StringTable.StringLookup.NMFJu5H1gW(42534)] = '¨';
            entities[StringTable.StringLookup.NMFJu5H1gW(42544)] = 'ϒ';
            entities[StringTable.StringLookup.NMFJu5H1gW(42558)] = 'Υ';
            entities[StringTable.StringLookup.NMFJu5H1gW(42576)] = 'υ';
            entities[StringTable.StringLookup.NMFJu5H1gW(42594)] = 'Ü';
            entities[StringTable.StringLookup.NMFJu5H1gW(42606)] = 'ü';
            entities[StringTable.StringLookup.NMFJu5H1gW(42618)] = '℘';
            entities[StringTable.StringLookup.NMFJu5H1gW(42634)] = 'Ξ';
            entities[StringTable.StringLookup.NMFJu5H1gW(42642)] = 'ξ';
            entities[StringTable.StringLookup.NMFJu5H1gW(42650)] = 'Ý';
            entities[StringTable.StringLookup.NMFJu5H1gW(42666)] = 'ý';
            entities[StringTable.StringLookup.NMFJu5H1gW(42682)] = '¥';
            entities[StringTable.StringLookup.NMFJu5H1gW(42692)] = 'Ÿ';
            entities[StringTable.StringLookup.NMFJu5H1gW(42704)] = 'ÿ';
            entities[StringTable.StringLookup.NMFJu5H1gW(42716)] = 'Ζ';
            entities[StringTable.StringLookup.NMFJu5H1gW(42728)] = 'ζ';
            // The last two entries are U+200D and U+200C, the zero-width joiner and non-joiner.
            // Like every value in this table, they are non-zero, which keeps '\0' free to serve as
            // GetEntityChar's not-found result.
            entities[StringTable.StringLookup.NMFJu5H1gW(42740)] = '\u200D';
            entities[StringTable.StringLookup.NMFJu5H1gW(42750)] = '\u200C';
        }
    }

}
