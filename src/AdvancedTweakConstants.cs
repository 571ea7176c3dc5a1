namespace Advanced_Tweak_Parser {
    
    
    /// <summary>
    /// These are the token ids (1001–1039) and the one production id (2001), shared by the
    /// tokenizer patterns and the analyzer switches. The analyzer casts nodes by these ids, so each
    /// id must stay unique and keep its kind. Ids 1026–1039, which Program and the parser name,
    /// are made by no pattern.
    /// </summary>
    internal enum AdvancedTweakConstants {
        
        ABOUT = 1001,
        
        ADD_RESOURCE_ATTRIBUTE = 1002,
        
        ADD_RESOURCE_VALUE = 1003,
        
        ADD_WEAPON = 1004,
        
        ASSIGNMENT = 1005,
        
        ASSIGNMENT_ATTRIBUTE = 1006,
        
        AUTHOR = 1007,
        
        CHILDREN = 1008,
        
        DELETE = 1009,
        
        DIRECT_EDIT_ATTRIBUTE = 1010,
        
        DIRECT_EDIT_VALUE = 1011,
        
        EDIT = 1012,
        
        EXPORT = 1013,
        
        FILE = 1014,
        
        INPUT = 1015,
        
        LOG = 1016,
        
        MOVE = 1017,
        
        NAME = 1018,
        
        PARSE = 1019,
        
        QUICK = 1020,
        
        UPLOAD = 1021,
        
        VERSION = 1022,
        
        ZIP = 1023,
        
        COMMENT = 1024,
        
        WHITESPACE = 1025,
        
        CLONE = 1026,
        
        SWAP = 1027,
        
        CONTAINS = 1028,
        
        NEXT_ALL = 1029,
        
        STATE = 1030,
        
        ORIGINAL = 1031,
        
        FORIN = 1032,
        
        ENDFOR = 1033,
        
        LITERAL = 1034,
        
        MEND = 1035,
        
        KEYWORDMACROUSE = 1036,
        
        ATFINFILE = 1037,
        
        ATFINFILEEND = 1038,
        
        COMMENT2 = 1039,
        
        TWEAK_COMMAND = 2001,
    }
}
