internal unsafe partial class Module1
{
    /// <summary>
    /// Compares eight widths read through s with a fixed set of patterns and returns the number
    /// paired with the one that matches, or -1. s[0], s[2], s[4] and s[6] are bars and the odd
    /// indexes are spaces. Every matching pattern has widths from 1 to 6 that sum to 17 modules,
    /// and s[0] - s[2] + s[4] - s[6] leaves 3 on division by 9, which are the PDF417 rules for a
    /// cluster 3 symbol character. The caller must pass at least eight readable ints. Nothing is
    /// written and no arithmetic is done, so no input can overflow.
    /// </summary>
    internal static int Pdf417Cluster3Codeword(int* s)
    {
        // The nested tests never use else. When a deeper test fails, control drops to the next
        // sibling, which compares the same width with another value and so fails as well, until
        // the final return -1. A given input therefore reaches at most one return, and reordering
        // sibling blocks does not change the result. With s[0] at 1, the other seven widths share
        // 16 modules.
        if (*s == 1)
        {
            // s[1] is a space, so it does not enter the bar sum; it only shrinks the room left for
            // the last widths. Here 1,1 leaves 15 modules.
            if (s[1] == 1)
            {
                // With s[2] at 1, s[6] must equal s[4] - 3. An s[4] of 1, 2 or 3 would need s[6]
                // to be 7, 8 or 9, so only s[4] from 4 to 6 is tested below.
                if (s[2] == 1)
                {
                    // s[3] is a space like s[1]. Each module it adds comes out of s[5] + s[7] and
                    // leaves the s[6] rule alone. The prefix 1,1,1,1 uses 4 modules, so the tests
                    // on s[4] below start from that count.
                    if (s[3] == 1)
                    {
                        // 1,1,1,1,4 takes 8 modules and forces s[6] to 1, so s[5] + s[7] must be
                        // 8: pairs 2+6, 3+5, 4+4 and 5+3.
                        if (s[4] == 4)
                        {
                            // When a case constant matches but its guard fails, this switch has no
                            // default to fall into. The sibling tests after it then fail and the
                            // method returns -1.
                            switch (s[5])
                            {
                                // 1,1,1,1,4,2,1,6 sums to 17 and gives 1 - 1 + 4 - 1 = 3, so 44 is
                                // returned. The guard tests s[6] and s[7] as well as s[5], because
                                // the input is never checked for its sum. An s[7] of 5 with the
                                // same prefix fails here and ends at -1.
                                case 2 when s[6] == 1 && s[7] == 6:
                                    return 44;
                                case 3 when s[6] == 1 && s[7] == 5:
                                    return 47;
                                case 4 when s[6] == 1 && s[7] == 4:
                                    return 50;
                                case 5 when s[6] == 1 && s[7] == 3:
                                    return 52;
                            }
                        }

                        // 1,1,1,1,5 takes 9 modules and forces s[6] to 2, leaving 6 for s[5] +
                        // s[7]: 1+5 through 4+2.
                        if (s[4] == 5)
                        {
                            // s[5] starts at 1 in this switch but at 2 in the one above. There 8 -
                            // 1 would need an s[7] of 7, and no case accepts a width above 6. Here
                            // 6 - 1 = 5 fits.
                            switch (s[5])
                            {
                                // 1,1,1,1,5,1,2,5 sums to 17 and returns 54. 1,1,1,1,5,1,3,4 also
                                // sums to 17, but it fails s[6] == 2 and so ends at -1.
                                case 1 when s[6] == 2 && s[7] == 5:
                                    return 54;
                                case 2 when s[6] == 2 && s[7] == 4:
                                    return 57;
                                case 3 when s[6] == 2 && s[7] == 3:
                                    return 59;
                                case 4 when s[6] == 2 && s[7] == 2:
                                    return 61;
                            }
                        }

                        // 1,1,1,1,6 takes 10 and forces s[6] to 3, leaving 4: 1+3, 2+2 or 3+1.
                        if (s[4] == 6)
                        {
                            // 4 modules are left and s[7] needs at least 1, so no s[5] above 3 can
                            // match. 1,1,1,1,6,2,3,2 sums to 17 and returns 64. The results climb
                            // with s[5]: 62, 64, 65.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 3:
                                    return 62;
                                case 2 when s[6] == 3 && s[7] == 2:
                                    return 64;
                                case 3 when s[6] == 3 && s[7] == 1:
                                    return 65;
                            }
                        }
                    }

                    // Prefix 1,1,1,2 uses 5 modules; s[6] still follows s[4] - 3.
                    if (s[3] == 2)
                    {
                        // 9 modules used and s[6] = 1, so s[5] + s[7] = 7. For example,
                        // 1,1,1,2,4,3,1,4 returns 108.
                        if (s[4] == 4)
                        {
                            // A sum of 7 lets s[5] start at 1, paired with s[7] of 6. The last
                            // listed pair is 5+2. The results climb with s[5]: 102, 105, 108, 110,
                            // 112.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 6:
                                    return 102;
                                case 2 when s[6] == 1 && s[7] == 5:
                                    return 105;
                                case 3 when s[6] == 1 && s[7] == 4:
                                    return 108;
                                case 4 when s[6] == 1 && s[7] == 3:
                                    return 110;
                                case 5 when s[6] == 1 && s[7] == 2:
                                    return 112;
                            }
                        }

                        // 10 used, s[6] = 2, so s[5] + s[7] = 5.
                        if (s[4] == 5)
                        {
                            // 1,1,1,2,5,3,2,2 sums to 17 and gives 1 - 1 + 5 - 2 = 3, so the case
                            // for s[5] of 3 returns 117.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 4:
                                    return 113;
                                case 2 when s[6] == 2 && s[7] == 3:
                                    return 115;
                                case 3 when s[6] == 2 && s[7] == 2:
                                    return 117;
                                case 4 when s[6] == 2 && s[7] == 1:
                                    return 118;
                            }
                        }

                        // 11 used, s[6] = 3, so s[5] + s[7] = 3, and only 1+2 and 2+1 fit.
                        if (s[4] == 6)
                        {
                            // An s[5] of 3 would leave s[7] at 0, which no case accepts, so these
                            // two cases cover every split of the 3 modules.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 2:
                                    return 119;
                                case 2 when s[6] == 3 && s[7] == 1:
                                    return 120;
                            }
                        }
                    }

                    // Prefix 1,1,1,3 uses 6 modules.
                    if (s[3] == 3)
                    {
                        // 10 used, s[6] = 1, so s[5] + s[7] = 6; an s[5] of 5 leaves s[7] at 1.
                        if (s[4] == 4)
                        {
                            // Five pairs of widths of at least 1 sum to 6, and all five appear
                            // here, so every s[5] from 1 to 5 has a case. 1,1,1,3,4,3,1,3 returns
                            // 153.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 5:
                                    return 148;
                                case 2 when s[6] == 1 && s[7] == 4:
                                    return 151;
                                case 3 when s[6] == 1 && s[7] == 3:
                                    return 153;
                                case 4 when s[6] == 1 && s[7] == 2:
                                    return 155;
                                case 5 when s[6] == 1 && s[7] == 1:
                                    return 156;
                            }
                        }

                        // 11 used, s[6] = 2, so s[5] + s[7] = 4.
                        if (s[4] == 5)
                        {
                            // All three pairs that sum to 4 are listed. 1,1,1,3,5,2,2,2 sums to
                            // 17, gives 1 - 1 + 5 - 2 = 3 and returns 159.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 157;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 159;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 160;
                            }
                        }

                        // 12 used plus s[6] = 3 leave exactly 2 modules, so s[5] and s[7] can only
                        // be 1 each. Where just one pair fits, a single test replaces the switch.
                        if (s[4] == 6 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            // The full pattern 1,1,1,3,6,1,3,1 sums to 17 and gives 1 - 1 + 6 - 3
                            // = 3. Because && stops at the first false test, a wrong s[4] means
                            // s[5] to s[7] are never read on this path.
                            return 161;
                        }
                    }

                    // Prefix 1,1,1,4 uses 7 modules.
                    if (s[3] == 4)
                    {
                        // 11 used, s[6] = 1, so s[5] + s[7] = 5.
                        if (s[4] == 4)
                        {
                            // All four pairs that sum to 5 appear, so any s[5] from 1 to 4 with
                            // the matching s[6] and s[7] returns. 1,1,1,4,4,3,1,2 returns 184.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 180;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 182;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 184;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 185;
                            }
                        }

                        // 12 used, s[6] = 2, so s[5] + s[7] = 3.
                        if (s[4] == 5)
                        {
                            // The splits 1+2 and 2+1 use up the 3 modules. 1,1,1,4,5,2,2,1 sums to
                            // 17 and returns 187.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 186;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 187;
                            }
                        }
                    }

                    // 1,1,1,5,4 uses 12, and s[6] = 1 leaves 4 for s[5] + s[7].
                    if (s[3] == 5 && s[4] == 4)
                    {
                        // Only s[4] of 4 is tested after 1,1,1,5. 1,1,1,5,5,1,2,1 also sums to 17
                        // and meets the mod 9 rule, yet no branch takes it, so it returns -1.
                        switch (s[5])
                        {
                            // 1,1,1,5,4,1,1,3 sums to 17, gives 1 - 1 + 4 - 1 = 3 and returns 200.
                            case 1 when s[6] == 1 && s[7] == 3:
                                return 200;
                            case 2 when s[6] == 1 && s[7] == 2:
                                return 202;
                            case 3 when s[6] == 1 && s[7] == 1:
                                return 203;
                        }
                    }
                }

                // With s[2] at 2, s[6] must equal s[4] - 4 mod 9. An s[4] of 1, 5 or 6 gives 6, 1
                // or 2. An s[4] of 2, 3 or 4 would need 7, 8 or 9, and those values are absent.
                if (s[2] == 2)
                {
                    // The prefix 1,1,2,1 uses 5 modules. s[4] of 1 forces an s[6] of 6, while s[4]
                    // of 5 and 6 force small s[6], so s[5] + s[7] comes out 5, 6 and 4 for the
                    // three blocks below.
                    if (s[3] == 1)
                    {
                        // 1,1,2,1,1 uses 6 modules and forces s[6] to 6, leaving 5 for s[5] +
                        // s[7].
                        if (s[4] == 1)
                        {
                            // 1,1,2,1,1,1,6,4 sums to 17, and 1 - 2 + 1 - 6 = -6, which is 3 mod
                            // 9, so it returns 267. Negative differences like this one are why the
                            // rules are stated mod 9.
                            switch (s[5])
                            {
                                case 1 when s[6] == 6 && s[7] == 4:
                                    return 267;
                                case 2 when s[6] == 6 && s[7] == 3:
                                    return 270;
                                case 3 when s[6] == 6 && s[7] == 2:
                                    return 273;
                            }
                        }

                        // 10 used, s[6] = 1, leaving 6.
                        if (s[4] == 5)
                        {
                            // Only four of the five pairs that sum to 6 are listed. An s[5] of 5
                            // with s[7] of 1 matches no case here and returns -1. 1,1,2,1,5,2,1,4
                            // returns 324.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 5:
                                    return 321;
                                case 2 when s[6] == 1 && s[7] == 4:
                                    return 324;
                                case 3 when s[6] == 1 && s[7] == 3:
                                    return 327;
                                case 4 when s[6] == 1 && s[7] == 2:
                                    return 329;
                            }
                        }

                        // 11 used, s[6] = 2, leaving 4.
                        if (s[4] == 6)
                        {
                            // 1,1,2,1,6,2,2,2 sums to 17, gives 1 - 2 + 6 - 2 = 3 and returns 335.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 333;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 335;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 337;
                            }
                        }
                    }

                    // Prefix 1,1,2,2 uses 6 modules.
                    if (s[3] == 2)
                    {
                        // 7 used plus s[6] = 6 leave 4: 1+3, 2+2 or 3+1.
                        if (s[4] == 1)
                        {
                            // 1,1,2,2,1,2,6,2 gives 1 - 2 + 1 - 6 = -6, which is 3 mod 9. It sums
                            // to 17 and returns 344.
                            switch (s[5])
                            {
                                case 1 when s[6] == 6 && s[7] == 3:
                                    return 341;
                                case 2 when s[6] == 6 && s[7] == 2:
                                    return 344;
                                case 3 when s[6] == 6 && s[7] == 1:
                                    return 346;
                            }
                        }

                        // 11 used, s[6] = 1, leaving 5.
                        if (s[4] == 5)
                        {
                            // Every pair that sums to 5 has a case. 1,1,2,2,5,4,1,1 sums to 17 and
                            // returns 387.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 380;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 383;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 385;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 387;
                            }
                        }

                        // 12 used, s[6] = 2, leaving 3.
                        if (s[4] == 6)
                        {
                            // 1,1,2,2,6,1,2,2 sums to 17, gives 1 - 2 + 6 - 2 = 3 and returns 389.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 389;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 391;
                            }
                        }
                    }

                    // Prefix 1,1,2,3 uses 7 modules.
                    if (s[3] == 3)
                    {
                        // 8 used plus s[6] = 6 leave 3.
                        if (s[4] == 1)
                        {
                            // With 3 modules left, s[5] is 1 or 2. 1,1,2,3,1,2,6,1 sums to 17 and
                            // returns 396.
                            switch (s[5])
                            {
                                case 1 when s[6] == 6 && s[7] == 2:
                                    return 394;
                                case 2 when s[6] == 6 && s[7] == 1:
                                    return 396;
                            }
                        }

                        // 12 used, s[6] = 1, leaving 4.
                        if (s[4] == 5)
                        {
                            // 1,1,2,3,5,3,1,1 gives 1 - 2 + 5 - 1 = 3 and sums to 17, so it
                            // returns 425.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 421;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 423;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 425;
                            }
                        }

                        // 13 used plus s[6] = 2 leave 2, so only 1,1 fits.
                        if (s[4] == 6 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            // 1,1,2,3,6,1,2,1 sums to 17 and gives 1 - 2 + 6 - 2 = 3, so it is the
                            // only pattern that reaches this return.
                            return 427;
                        }
                    }

                    // Prefix 1,1,2,4 uses 8. The branches below leave 2 and 3 modules for s[5] +
                    // s[7].
                    if (s[3] == 4)
                    {
                        // 1,1,2,4,1 uses 9 modules and s[6] = 6 brings that to 15, so s[5] and
                        // s[7] must be 1 each. One combined test stands in for a switch.
                        if (s[4] == 1 && s[5] == 1 && s[6] == 6 && s[7] == 1)
                        {
                            return 429;
                        }

                        // 1,1,2,4,5 uses 13, and s[6] = 1 makes 14, which leaves 3 for s[5] +
                        // s[7].
                        if (s[4] == 5)
                        {
                            // 1,1,2,4,5,2,1,1 returns 446. An s[5] of 3 would need s[7] of 0, so
                            // the two cases cover every split.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 2:
                                    return 444;
                                case 2 when s[6] == 1 && s[7] == 1:
                                    return 446;
                            }
                        }
                    }
                }

                // With s[2] at 3, s[6] must equal s[4] - 5 mod 9: an s[4] of 1, 2 or 6 gives 5, 6
                // or 1.
                if (s[2] == 3)
                {
                    // The prefix 1,1,3,1 uses 6 modules. The three s[4] values tested, 1, 2 and 6,
                    // force s[6] to 5, 6 and 1.
                    if (s[3] == 1)
                    {
                        // 1,1,3,1,1 uses 7, and s[6] = 5 leaves 5: 1+4 through 4+1. For example,
                        // 1,1,3,1,1,2,5,3 returns 552.
                        if (s[4] == 1)
                        {
                            // An s[5] of 5 would need s[7] of 0, so these four cases cover every
                            // fit of the 5 modules. The results climb from 549 to 556.
                            switch (s[5])
                            {
                                case 1 when s[6] == 5 && s[7] == 4:
                                    return 549;
                                case 2 when s[6] == 5 && s[7] == 3:
                                    return 552;
                                case 3 when s[6] == 5 && s[7] == 2:
                                    return 555;
                                case 4 when s[6] == 5 && s[7] == 1:
                                    return 556;
                            }
                        }

                        // 8 used, s[6] = 6, leaving 3.
                        if (s[4] == 2)
                        {
                            // 1,1,3,1,2,1,6,2 gives 1 - 3 + 2 - 6 = -6, which is 3 mod 9. It sums
                            // to 17 and returns 562.
                            switch (s[5])
                            {
                                case 1 when s[6] == 6 && s[7] == 2:
                                    return 562;
                                case 2 when s[6] == 6 && s[7] == 1:
                                    return 566;
                            }
                        }

                        // 12 used, s[6] = 1, leaving 4.
                        if (s[4] == 6)
                        {
                            // 1,1,3,1,6,3,1,1 gives 1 - 3 + 6 - 1 = 3 and sums to 17, so it
                            // returns 607.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 602;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 605;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 607;
                            }
                        }
                    }

                    // Prefix 1,1,3,2 uses 7.
                    if (s[3] == 2)
                    {
                        // 8 used, s[6] = 5, leaving 4.
                        if (s[4] == 1)
                        {
                            // 1,1,3,2,1,2,5,2 sums to 17, gives 1 - 3 + 1 - 5 = -6 and returns
                            // 614.
                            switch (s[5])
                            {
                                case 1 when s[6] == 5 && s[7] == 3:
                                    return 611;
                                case 2 when s[6] == 5 && s[7] == 2:
                                    return 614;
                                case 3 when s[6] == 5 && s[7] == 1:
                                    return 615;
                            }
                        }

                        // 9 used plus s[6] = 6 leave 2.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 6 && s[7] == 1)
                        {
                            // The single pattern 1,1,3,2,2,1,6,1 sums to 17 and gives 1 - 3 + 2 -
                            // 6 = -6, which is 3 mod 9.
                            return 620;
                        }

                        // 13 used, s[6] = 1, leaving 3.
                        if (s[4] == 6)
                        {
                            // 1,1,3,2,6,2,1,1 sums to 17, gives 1 - 3 + 6 - 1 = 3 and returns 645.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 2:
                                    return 643;
                                case 2 when s[6] == 1 && s[7] == 1:
                                    return 645;
                            }
                        }
                    }

                    // Prefix 1,1,3,3 uses 8.
                    if (s[3] == 3)
                    {
                        // 9 used, s[6] = 5, leaving 3.
                        if (s[4] == 1)
                        {
                            // 1,1,3,3,1,1,5,2 sums to 17, and 1 - 3 + 1 - 5 = -6, so it returns
                            // 647.
                            switch (s[5])
                            {
                                case 1 when s[6] == 5 && s[7] == 2:
                                    return 647;
                                case 2 when s[6] == 5 && s[7] == 1:
                                    return 648;
                            }
                        }

                        // 14 used, s[6] = 1, leaving 2.
                        if (s[4] == 6 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                        {
                            // 1,1,3,3,6,1,1,1 is the only pattern here: 6 - 3 + 1 - 1 = 3 and the
                            // widths sum to 17.
                            return 662;
                        }
                    }

                    // 1,1,3,4,1 uses 10, and s[6] = 5 leaves 2, so every remaining width is fixed.
                    if (s[3] == 4 && s[4] == 1 && s[5] == 1 && s[6] == 5 && s[7] == 1)
                    {
                        // 1,1,3,4,1,1,5,1 sums to 17, and 1 - 3 + 1 - 5 = -6 satisfies the mod 9
                        // rule.
                        return 663;
                    }
                }

                // With s[2] at 4, s[6] must equal s[4] - 6 mod 9, so an s[4] of 1 or 2 gives 4 or
                // 5.
                if (s[2] == 4)
                {
                    // The prefix 1,1,4,1 uses 7 modules. Each block below tests s[4] first and
                    // only then reads s[5].
                    if (s[3] == 1)
                    {
                        // 1,1,4,1,1 uses 8, s[6] = 4, leaving 5.
                        if (s[4] == 1)
                        {
                            // 1,1,4,1,1,3,4,2 gives 1 - 4 + 1 - 4 = -6, sums to 17 and returns
                            // 766.
                            switch (s[5])
                            {
                                case 1 when s[6] == 4 && s[7] == 4:
                                    return 762;
                                case 2 when s[6] == 4 && s[7] == 3:
                                    return 764;
                                case 3 when s[6] == 4 && s[7] == 2:
                                    return 766;
                                case 4 when s[6] == 4 && s[7] == 1:
                                    return 767;
                            }
                        }

                        // 9 used, s[6] = 5, leaving 3.
                        if (s[4] == 2)
                        {
                            // 1,1,4,1,2,2,5,1 sums to 17, gives 1 - 4 + 2 - 5 = -6 and returns
                            // 773.
                            switch (s[5])
                            {
                                case 1 when s[6] == 5 && s[7] == 2:
                                    return 771;
                                case 2 when s[6] == 5 && s[7] == 1:
                                    return 773;
                            }
                        }
                    }

                    // Prefix 1,1,4,2 uses 8.
                    if (s[3] == 2)
                    {
                        // 9 used, s[6] = 4, leaving 4.
                        if (s[4] == 1)
                        {
                            // 1,1,4,2,1,1,4,3 sums to 17 and returns 792. The results climb with
                            // s[5]: 792, 794, 795.
                            switch (s[5])
                            {
                                case 1 when s[6] == 4 && s[7] == 3:
                                    return 792;
                                case 2 when s[6] == 4 && s[7] == 2:
                                    return 794;
                                case 3 when s[6] == 4 && s[7] == 1:
                                    return 795;
                            }
                        }

                        // 10 used plus s[6] = 5 leave 2.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 5 && s[7] == 1)
                        {
                            // 1,1,4,2,2,1,5,1 sums to 17 and gives 1 - 4 + 2 - 5 = -6.
                            return 797;
                        }
                    }

                    // 1,1,4,3,1 uses 10, s[6] = 4, leaving 3.
                    if (s[3] == 3 && s[4] == 1)
                    {
                        // 1,1,4,3,1,2,4,1 sums to 17 and returns 799. An s[5] of 3 would leave
                        // s[7] at 0.
                        switch (s[5])
                        {
                            case 1 when s[6] == 4 && s[7] == 2:
                                return 798;
                            case 2 when s[6] == 4 && s[7] == 1:
                                return 799;
                        }
                    }

                    // 1,1,4,4,1 uses 11 and s[6] = 4 brings that to 15, so s[5] and s[7] are both
                    // 1. 1 - 4 + 1 - 4 = -6 holds the mod 9 rule.
                    if (s[3] == 4 && s[4] == 1 && s[5] == 1 && s[6] == 4 && s[7] == 1)
                    {
                        return 800;
                    }
                }

                // With s[2] at 5, s[6] must equal s[4] - 7 mod 9: an s[4] of 1 gives 3, and an
                // s[4] of 2 gives 4.
                if (s[2] == 5)
                {
                    // The prefix 1,1,5,1 uses 8 modules, so only s[4] of 1 or 2 still leave room
                    // for s[6] and both spaces.
                    if (s[3] == 1)
                    {
                        // 1,1,5,1,1 uses 9, s[6] = 3, leaving 5.
                        if (s[4] == 1)
                        {
                            // 1,1,5,1,1,2,3,3 gives 1 - 5 + 1 - 3 = -6, sums to 17 and returns
                            // 861.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 4:
                                    return 859;
                                case 2 when s[6] == 3 && s[7] == 3:
                                    return 861;
                                case 3 when s[6] == 3 && s[7] == 2:
                                    return 863;
                                case 4 when s[6] == 3 && s[7] == 1:
                                    return 864;
                            }
                        }

                        // 10 used, s[6] = 4, leaving 3.
                        if (s[4] == 2)
                        {
                            // 1,1,5,1,2,1,4,2 sums to 17, gives 1 - 5 + 2 - 4 = -6 and returns
                            // 866.
                            switch (s[5])
                            {
                                case 1 when s[6] == 4 && s[7] == 2:
                                    return 866;
                                case 2 when s[6] == 4 && s[7] == 1:
                                    return 868;
                            }
                        }
                    }

                    // The prefix 1,1,5,2 uses 9 modules. s[4] of 1 and 2 are the only values
                    // tested.
                    if (s[3] == 2)
                    {
                        // 1,1,5,2,1 uses 10, s[6] = 3, leaving 4.
                        if (s[4] == 1)
                        {
                            // 1,1,5,2,1,3,3,1 sums to 17 and returns 872. The results climb with
                            // s[5]: 869, 871, 872.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 3:
                                    return 869;
                                case 2 when s[6] == 3 && s[7] == 2:
                                    return 871;
                                case 3 when s[6] == 3 && s[7] == 1:
                                    return 872;
                            }
                        }

                        // 1,1,5,2,2 uses 11 and s[6] = 4 brings that to 15, so s[5] and s[7] are
                        // both 1.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 4 && s[7] == 1)
                        {
                            return 874;
                        }
                    }

                    // 1,1,5,3,1 uses 11, s[6] = 3, leaving 3.
                    if (s[3] == 3 && s[4] == 1)
                    {
                        // 1,1,5,3,1,1,3,2 sums to 17, gives 1 - 5 + 1 - 3 = -6 and returns 875.
                        switch (s[5])
                        {
                            case 1 when s[6] == 3 && s[7] == 2:
                                return 875;
                            case 2 when s[6] == 3 && s[7] == 1:
                                return 876;
                        }
                    }

                    // 1,1,5,4,1 uses 12 and s[6] = 3 makes 15, which leaves one module each for
                    // s[5] and s[7].
                    if (s[3] == 4 && s[4] == 1 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                    {
                        return 877;
                    }
                }

                // With s[2] at 6, s[6] must equal s[4] - 8 mod 9: an s[4] of 1 gives 2, and an
                // s[4] of 2 gives 3.
                if (s[2] == 6)
                {
                    // The prefix 1,1,6,1 uses 9 modules. An s[2] of 6 is the widest bar any
                    // pattern takes.
                    if (s[3] == 1)
                    {
                        // 1,1,6,1,1 uses 10, s[6] = 2, leaving 5. For example, 1,1,6,1,1,1,2,4
                        // returns 900.
                        if (s[4] == 1)
                        {
                            // All four pairs that sum to 5 are listed, and the results climb with
                            // s[5]: 900, 902, 904, 905.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 4:
                                    return 900;
                                case 2 when s[6] == 2 && s[7] == 3:
                                    return 902;
                                case 3 when s[6] == 2 && s[7] == 2:
                                    return 904;
                                case 4 when s[6] == 2 && s[7] == 1:
                                    return 905;
                            }
                        }

                        // 11 used, s[6] = 3, leaving 3.
                        if (s[4] == 2)
                        {
                            // 1,1,6,1,2,2,3,1 sums to 17, gives 1 - 6 + 2 - 3 = -6 and returns
                            // 909.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 2:
                                    return 907;
                                case 2 when s[6] == 3 && s[7] == 1:
                                    return 909;
                            }
                        }
                    }

                    // The prefix 1,1,6,2 uses 10 modules.
                    if (s[3] == 2)
                    {
                        // 1,1,6,2,1 uses 11, s[6] = 2, leaving 4.
                        if (s[4] == 1)
                        {
                            // 1,1,6,2,1,2,2,2 sums to 17 and returns 912.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 910;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 912;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 913;
                            }
                        }

                        // 1,1,6,2,2 uses 12 and s[6] = 3 makes 15, which fixes s[5] and s[7] at 1.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            return 915;
                        }
                    }

                    // 1,1,6,3,1 uses 12, s[6] = 2, leaving 3.
                    if (s[3] == 3 && s[4] == 1)
                    {
                        // 1,1,6,3,1,1,2,2 sums to 17, gives 1 - 6 + 1 - 2 = -6 and returns 916.
                        switch (s[5])
                        {
                            case 1 when s[6] == 2 && s[7] == 2:
                                return 916;
                            case 2 when s[6] == 2 && s[7] == 1:
                                return 917;
                        }
                    }
                }
            }

            // A wider s[1] moves no bar, so the s[6] rules from the s[1] == 1 block repeat here.
            // It only takes one more module from s[5] + s[7].
            if (s[1] == 2)
            {
                // s[6] = s[4] - 3, as with s[1] at 1.
                if (s[2] == 1)
                {
                    // The prefix 1,2,1,1 uses 5 modules, one more than the matching prefix under
                    // s[1] == 1.
                    if (s[3] == 1)
                    {
                        // 1,2,1,1,4 uses 9, s[6] = 1, leaving 7: 1+6 through 5+2.
                        if (s[4] == 4)
                        {
                            // 1,2,1,1,4,3,1,4 sums to 17, gives 1 - 1 + 4 - 1 = 3 and returns 252.
                            // This switch lists s[5] from 1 to 5, and the 6+1 split has no case.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 6:
                                    return 246;
                                case 2 when s[6] == 1 && s[7] == 5:
                                    return 249;
                                case 3 when s[6] == 1 && s[7] == 4:
                                    return 252;
                                case 4 when s[6] == 1 && s[7] == 3:
                                    return 254;
                                case 5 when s[6] == 1 && s[7] == 2:
                                    return 256;
                            }
                        }

                        // 10 used, s[6] = 2, leaving 5.
                        if (s[4] == 5)
                        {
                            // 1,2,1,1,5,4,2,1 sums to 17 and returns 262.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 4:
                                    return 257;
                                case 2 when s[6] == 2 && s[7] == 3:
                                    return 259;
                                case 3 when s[6] == 2 && s[7] == 2:
                                    return 261;
                                case 4 when s[6] == 2 && s[7] == 1:
                                    return 262;
                            }
                        }

                        // 11 used, s[6] = 3, leaving 3.
                        if (s[4] == 6)
                        {
                            // 1,2,1,1,6,1,3,2 sums to 17, gives 1 - 1 + 6 - 3 = 3 and returns 263.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 2:
                                    return 263;
                                case 2 when s[6] == 3 && s[7] == 1:
                                    return 264;
                            }
                        }
                    }

                    // The prefix 1,2,1,2 uses 6 modules.
                    if (s[3] == 2)
                    {
                        // 1,2,1,2,4 uses 10, s[6] = 1, leaving 6.
                        if (s[4] == 4)
                        {
                            // s[5] of 3 has no case here. 1,2,1,2,4,3,1,3 matches nothing, the
                            // later tests on s[4] fail, and the method returns -1.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 5:
                                    return 318;
                                case 2 when s[6] == 1 && s[7] == 4:
                                    return 322;
                                case 4 when s[6] == 1 && s[7] == 2:
                                    return 328;
                                case 5 when s[6] == 1 && s[7] == 1:
                                    return 330;
                            }
                        }

                        // 11 used, s[6] = 2, leaving 4.
                        if (s[4] == 5)
                        {
                            // 1,2,1,2,5,2,2,2 sums to 17 and returns 334.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 331;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 334;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 336;
                            }
                        }

                        // 1,2,1,2,6 uses 12 and s[6] = 3 makes 15, so both remaining spaces must
                        // be 1.
                        if (s[4] == 6 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            return 338;
                        }
                    }

                    // The prefix 1,2,1,3 uses 7 modules.
                    if (s[3] == 3)
                    {
                        // 1,2,1,3,4 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 4)
                        {
                            // The split 3+2 has no case, so an s[5] of 3 falls through to -1.
                            // 1,2,1,3,4,4,1,1 returns 386.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 378;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 381;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 386;
                            }
                        }

                        // 12 used, s[6] = 2, leaving 3.
                        if (s[4] == 5)
                        {
                            // 1,2,1,3,5,1,2,2 sums to 17 and returns 388.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 388;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 390;
                            }
                        }
                    }

                    // The prefix 1,2,1,4 uses 8 modules.
                    if (s[3] == 4)
                    {
                        // 1,2,1,4,4 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 4)
                        {
                            // 1,2,1,4,4,2,1,2 sums to 17 and returns 422.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 419;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 422;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 424;
                            }
                        }

                        // 1,2,1,4,5 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 5 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 426;
                        }
                    }

                    // 1,2,1,5,4 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 5 && s[4] == 4)
                    {
                        // 1,2,1,5,4,2,1,1 sums to 17 and returns 445.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 443;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 445;
                        }
                    }
                }

                // s[6] = s[4] - 4 mod 9 again: an s[4] of 1, 5 or 6 gives 6, 1 or 2.
                if (s[2] == 2)
                {
                    // The prefix 1,2,2,1 uses 6 modules.
                    if (s[3] == 1)
                    {
                        // 1,2,2,1,1 uses 7, s[6] = 6, leaving 4.
                        if (s[4] == 1)
                        {
                            // 1,2,2,1,1,2,6,2 gives 1 - 2 + 1 - 6 = -6, sums to 17 and returns
                            // 500.
                            switch (s[5])
                            {
                                case 1 when s[6] == 6 && s[7] == 3:
                                    return 497;
                                case 2 when s[6] == 6 && s[7] == 2:
                                    return 500;
                                case 3 when s[6] == 6 && s[7] == 1:
                                    return 502;
                            }
                        }

                        // 11 used, s[6] = 1, leaving 5.
                        if (s[4] == 5)
                        {
                            // All four pairs that sum to 5 appear. 1,2,2,1,5,2,1,3 returns 539.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 536;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 539;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 541;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 543;
                            }
                        }

                        // 12 used, s[6] = 2, leaving 3.
                        if (s[4] == 6)
                        {
                            // 1,2,2,1,6,2,2,1 sums to 17 and returns 547.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 545;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 547;
                            }
                        }
                    }

                    // The prefix 1,2,2,2 uses 7 modules.
                    if (s[3] == 2)
                    {
                        // 1,2,2,2,1 uses 8, s[6] = 6, leaving 3.
                        if (s[4] == 1)
                        {
                            // 1,2,2,2,1,1,6,2 sums to 17 and returns 559.
                            switch (s[5])
                            {
                                case 1 when s[6] == 6 && s[7] == 2:
                                    return 559;
                                case 2 when s[6] == 6 && s[7] == 1:
                                    return 563;
                            }
                        }

                        // 12 used, s[6] = 1, leaving 4.
                        if (s[4] == 5)
                        {
                            // 1,2,2,2,5,3,1,1 sums to 17, gives 1 - 2 + 5 - 1 = 3 and returns 606.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 600;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 603;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 606;
                            }
                        }

                        // 1,2,2,2,6 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 6 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 609;
                        }
                    }

                    // The prefix 1,2,2,3 uses 8 modules.
                    if (s[3] == 3)
                    {
                        // 1,2,2,3,1 uses 9, and s[6] = 6 leaves 2.
                        if (s[4] == 1 && s[5] == 1 && s[6] == 6 && s[7] == 1)
                        {
                            return 617;
                        }

                        // 13 used, s[6] = 1, leaving 3.
                        if (s[4] == 5)
                        {
                            // 1,2,2,3,5,1,1,2 sums to 17 and returns 641.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 2:
                                    return 641;
                                case 2 when s[6] == 1 && s[7] == 1:
                                    return 644;
                            }
                        }
                    }

                    // 1,2,2,4,5 uses 14 and s[6] = 1 makes 15, so s[5] and s[7] are 1 each.
                    if (s[3] == 4 && s[4] == 5 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 661;
                    }
                }

                // s[6] = s[4] - 5 mod 9: an s[4] of 1, 2 or 6 gives 5, 6 or 1.
                if (s[2] == 3)
                {
                    // The prefix 1,2,3,1 uses 7 modules.
                    if (s[3] == 1)
                    {
                        // 1,2,3,1,1 uses 8, s[6] = 5, leaving 4.
                        if (s[4] == 1)
                        {
                            // 1,2,3,1,1,1,5,3 gives 1 - 3 + 1 - 5 = -6, sums to 17 and returns
                            // 727.
                            switch (s[5])
                            {
                                case 1 when s[6] == 5 && s[7] == 3:
                                    return 727;
                                case 2 when s[6] == 5 && s[7] == 2:
                                    return 730;
                                case 3 when s[6] == 5 && s[7] == 1:
                                    return 731;
                            }
                        }

                        // 1,2,3,1,2 uses 9 and s[6] = 6 makes 15, which leaves two single modules.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 6 && s[7] == 1)
                        {
                            return 736;
                        }

                        // 13 used, s[6] = 1, leaving 3.
                        if (s[4] == 6)
                        {
                            // 1,2,3,1,6,2,1,1 sums to 17, gives 1 - 3 + 6 - 1 = 3 and returns 761.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 2:
                                    return 759;
                                case 2 when s[6] == 1 && s[7] == 1:
                                    return 761;
                            }
                        }
                    }

                    // The prefix 1,2,3,2 uses 8 modules. s[4] of 1 and 6 are the values tested.
                    if (s[3] == 2)
                    {
                        // 1,2,3,2,1 uses 9, s[6] = 5, leaving 3.
                        if (s[4] == 1)
                        {
                            // 1,2,3,2,1,1,5,2 sums to 17 and returns 769.
                            switch (s[5])
                            {
                                case 1 when s[6] == 5 && s[7] == 2:
                                    return 769;
                                case 2 when s[6] == 5 && s[7] == 1:
                                    return 772;
                            }
                        }

                        // 1,2,3,2,6 uses 14 and s[6] = 1 makes 15.
                        if (s[4] == 6 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                        {
                            return 791;
                        }
                    }

                    // 1,2,3,3,1 uses 10 and s[6] = 5 makes 15. 1 - 3 + 1 - 5 = -6 meets the mod 9
                    // rule.
                    if (s[3] == 3 && s[4] == 1 && s[5] == 1 && s[6] == 5 && s[7] == 1)
                    {
                        return 796;
                    }
                }

                // s[6] = s[4] - 6 mod 9: an s[4] of 1 gives 4, and an s[4] of 2 gives 5.
                if (s[2] == 4)
                {
                    // The prefix 1,2,4,1 uses 8 modules.
                    if (s[3] == 1)
                    {
                        // 1,2,4,1,1 uses 9, s[6] = 4, leaving 4.
                        if (s[4] == 1)
                        {
                            // 1,2,4,1,1,2,4,2 gives 1 - 4 + 1 - 4 = -6, sums to 17 and returns
                            // 855.
                            switch (s[5])
                            {
                                case 1 when s[6] == 4 && s[7] == 3:
                                    return 853;
                                case 2 when s[6] == 4 && s[7] == 2:
                                    return 855;
                                case 3 when s[6] == 4 && s[7] == 1:
                                    return 856;
                            }
                        }

                        // 1,2,4,1,2 uses 10 and s[6] = 5 makes 15.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 5 && s[7] == 1)
                        {
                            return 858;
                        }
                    }

                    // 1,2,4,2,1 uses 10, s[6] = 4, leaving 3.
                    if (s[3] == 2 && s[4] == 1)
                    {
                        // 1,2,4,2,1,1,4,2 sums to 17 and returns 865.
                        switch (s[5])
                        {
                            case 1 when s[6] == 4 && s[7] == 2:
                                return 865;
                            case 2 when s[6] == 4 && s[7] == 1:
                                return 867;
                        }
                    }

                    // 1,2,4,3,1 uses 11 and s[6] = 4 makes 15.
                    if (s[3] == 3 && s[4] == 1 && s[5] == 1 && s[6] == 4 && s[7] == 1)
                    {
                        return 873;
                    }
                }

                // s[6] = s[4] - 7 mod 9: an s[4] of 1 gives 3, and an s[4] of 2 gives 4.
                if (s[2] == 5)
                {
                    // The prefix 1,2,5,1 uses 9 modules.
                    if (s[3] == 1)
                    {
                        // 1,2,5,1,1 uses 10, s[6] = 3, leaving 4.
                        if (s[4] == 1)
                        {
                            // 1,2,5,1,1,1,3,3 sums to 17, gives 1 - 5 + 1 - 3 = -6 and returns
                            // 894.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 3:
                                    return 894;
                                case 2 when s[6] == 3 && s[7] == 2:
                                    return 896;
                                case 3 when s[6] == 3 && s[7] == 1:
                                    return 897;
                            }
                        }

                        // 1,2,5,1,2 uses 11 and s[6] = 4 makes 15.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 4 && s[7] == 1)
                        {
                            return 899;
                        }
                    }

                    // 1,2,5,2,1 uses 11, s[6] = 3, leaving 3.
                    if (s[3] == 2 && s[4] == 1)
                    {
                        // 1,2,5,2,1,2,3,1 sums to 17 and returns 908.
                        switch (s[5])
                        {
                            case 1 when s[6] == 3 && s[7] == 2:
                                return 906;
                            case 2 when s[6] == 3 && s[7] == 1:
                                return 908;
                        }
                    }

                    // 1,2,5,3,1 uses 12 and s[6] = 3 makes 15.
                    if (s[3] == 3 && s[4] == 1 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                    {
                        return 914;
                    }
                }

                // s[6] = s[4] - 8 mod 9: an s[4] of 1 gives 2, and an s[4] of 2 gives 3.
                if (s[2] == 6)
                {
                    // The prefix 1,2,6,1 uses 10 modules.
                    if (s[3] == 1)
                    {
                        // 1,2,6,1,1 uses 11, s[6] = 2, leaving 4.
                        if (s[4] == 1)
                        {
                            // 1,2,6,1,1,1,2,3 gives 1 - 6 + 1 - 2 = -6, sums to 17 and returns
                            // 921.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 921;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 923;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 924;
                            }
                        }

                        // 1,2,6,1,2 uses 12 and s[6] = 3 makes 15.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            return 926;
                        }
                    }

                    // 1,2,6,2,1 uses 12, s[6] = 2, leaving 3. Here 1,2,6,2,1,2,2,1 returns 928,
                    // the largest value this method yields.
                    if (s[3] == 2 && s[4] == 1)
                    {
                        // 1,2,6,2,1,1,2,2 sums to 17 and returns 927.
                        switch (s[5])
                        {
                            case 1 when s[6] == 2 && s[7] == 2:
                                return 927;
                            case 2 when s[6] == 2 && s[7] == 1:
                                return 928;
                        }
                    }
                }
            }

            // s[1] of 3 leaves 13 modules after the first two widths.
            if (s[1] == 3)
            {
                // s[6] = s[4] - 3.
                if (s[2] == 1)
                {
                    // The prefix 1,3,1,1 uses 6 modules.
                    if (s[3] == 1)
                    {
                        // 1,3,1,1,4 uses 10, s[6] = 1, leaving 6.
                        if (s[4] == 4)
                        {
                            // All five pairs that sum to 6 appear. 1,3,1,1,4,2,1,4 sums to 17 and
                            // returns 484.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 5:
                                    return 481;
                                case 2 when s[6] == 1 && s[7] == 4:
                                    return 484;
                                case 3 when s[6] == 1 && s[7] == 3:
                                    return 486;
                                case 4 when s[6] == 1 && s[7] == 2:
                                    return 488;
                                case 5 when s[6] == 1 && s[7] == 1:
                                    return 489;
                            }
                        }

                        // 11 used, s[6] = 2, leaving 4.
                        if (s[4] == 5)
                        {
                            // 1,3,1,1,5,3,2,1 sums to 17, gives 1 - 1 + 5 - 2 = 3 and returns 493.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 490;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 492;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 493;
                            }
                        }

                        // 1,3,1,1,6 uses 12 and s[6] = 3 makes 15.
                        if (s[4] == 6 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            return 494;
                        }
                    }

                    // The prefix 1,3,1,2 uses 7 modules.
                    if (s[3] == 2)
                    {
                        // 1,3,1,2,4 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 4)
                        {
                            // There is no case for s[5] of 3, so 1,3,1,2,4,3,1,2 returns -1, while
                            // 1,3,1,2,4,2,1,3 returns 537. Both sum to 17.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 534;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 537;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 542;
                            }
                        }

                        // 12 used, s[6] = 2, leaving 3.
                        if (s[4] == 5)
                        {
                            // 1,3,1,2,5,2,2,1 sums to 17 and returns 546.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 544;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 546;
                            }
                        }
                    }

                    // The prefix 1,3,1,3 uses 8 modules.
                    if (s[3] == 3)
                    {
                        // 1,3,1,3,4 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 4)
                        {
                            // 1,3,1,3,4,1,1,3 sums to 17 and returns 598.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 598;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 601;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 604;
                            }
                        }

                        // 1,3,1,3,5 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 5 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 608;
                        }
                    }

                    // 1,3,1,4,4 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 4 && s[4] == 4)
                    {
                        // 1,3,1,4,4,1,1,2 sums to 17 and returns 640.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 640;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 642;
                        }
                    }

                    // 1,3,1,5,4 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 5 && s[4] == 4 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 660;
                    }
                }

                // s[6] = s[4] - 4 mod 9.
                if (s[2] == 2)
                {
                    // The prefix 1,3,2,1 uses 7 modules.
                    if (s[3] == 1)
                    {
                        // 1,3,2,1,1 uses 8, s[6] = 6, leaving 3.
                        if (s[4] == 1)
                        {
                            // 1,3,2,1,1,1,6,2 gives 1 - 2 + 1 - 6 = -6, sums to 17 and returns
                            // 692.
                            switch (s[5])
                            {
                                case 1 when s[6] == 6 && s[7] == 2:
                                    return 692;
                                case 2 when s[6] == 6 && s[7] == 1:
                                    return 694;
                            }
                        }

                        // 12 used, s[6] = 1, leaving 4.
                        if (s[4] == 5)
                        {
                            // 1,3,2,1,5,2,1,2 sums to 17 and returns 721.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 719;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 721;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 723;
                            }
                        }

                        // 1,3,2,1,6 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 6 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 725;
                        }
                    }

                    // The prefix 1,3,2,2 uses 8 modules.
                    if (s[3] == 2)
                    {
                        // 1,3,2,2,1 uses 9 and s[6] = 6 makes 15.
                        if (s[4] == 1 && s[5] == 1 && s[6] == 6 && s[7] == 1)
                        {
                            return 733;
                        }

                        // 1,3,2,2,5 uses 13, s[6] = 1, leaving 3.
                        if (s[4] == 5)
                        {
                            // 1,3,2,2,5,2,1,1 sums to 17 and returns 760.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 2:
                                    return 757;
                                case 2 when s[6] == 1 && s[7] == 1:
                                    return 760;
                            }
                        }
                    }

                    // 1,3,2,3,5 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 3 && s[4] == 5 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 790;
                    }
                }

                // s[6] = s[4] - 5 mod 9.
                if (s[2] == 3)
                {
                    // The prefix 1,3,3,1 uses 8 modules.
                    if (s[3] == 1)
                    {
                        // 1,3,3,1,1 uses 9, s[6] = 5, leaving 3.
                        if (s[4] == 1)
                        {
                            // 1,3,3,1,1,1,5,2 gives 1 - 3 + 1 - 5 = -6, sums to 17 and returns
                            // 837.
                            switch (s[5])
                            {
                                case 1 when s[6] == 5 && s[7] == 2:
                                    return 837;
                                case 2 when s[6] == 5 && s[7] == 1:
                                    return 838;
                            }
                        }

                        // 1,3,3,1,6 uses 14 and s[6] = 1 makes 15.
                        if (s[4] == 6 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                        {
                            return 852;
                        }
                    }

                    // 1,3,3,2,1 uses 10 and s[6] = 5 makes 15.
                    if (s[3] == 2 && s[4] == 1 && s[5] == 1 && s[6] == 5 && s[7] == 1)
                    {
                        return 857;
                    }
                }

                // s[6] = s[4] - 6 mod 9, so an s[4] of 1 gives 4.
                if (s[2] == 4)
                {
                    // 1,3,4,1,1 uses 10, s[6] = 4, leaving 3.
                    if (s[3] == 1 && s[4] == 1)
                    {
                        // 1,3,4,1,1,2,4,1 sums to 17 and returns 893.
                        switch (s[5])
                        {
                            case 1 when s[6] == 4 && s[7] == 2:
                                return 892;
                            case 2 when s[6] == 4 && s[7] == 1:
                                return 893;
                        }
                    }

                    // 1,3,4,2,1 uses 11 and s[6] = 4 makes 15.
                    if (s[3] == 2 && s[4] == 1 && s[5] == 1 && s[6] == 4 && s[7] == 1)
                    {
                        return 898;
                    }
                }

                // s[6] = s[4] - 7 mod 9, so an s[4] of 1 gives 3.
                if (s[2] == 5)
                {
                    // 1,3,5,1,1 uses 11, s[6] = 3, leaving 3.
                    if (s[3] == 1 && s[4] == 1)
                    {
                        // 1,3,5,1,1,1,3,2 sums to 17 and returns 919.
                        switch (s[5])
                        {
                            case 1 when s[6] == 3 && s[7] == 2:
                                return 919;
                            case 2 when s[6] == 3 && s[7] == 1:
                                return 920;
                        }
                    }

                    // 1,3,5,2,1 uses 12 and s[6] = 3 makes 15.
                    if (s[3] == 2 && s[4] == 1 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                    {
                        return 925;
                    }
                }
            }

            // s[1] of 4 leaves 12 modules after the first two widths.
            if (s[1] == 4)
            {
                // s[6] = s[4] - 3, as in the other s[2] == 1 blocks. Only s[4] of 4 and 5 are
                // tested here.
                if (s[2] == 1)
                {
                    // The prefix 1,4,1,1 uses 7 modules.
                    if (s[3] == 1)
                    {
                        // 1,4,1,1,4 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 4)
                        {
                            // 1,4,1,1,4,3,1,2 sums to 17 and returns 686.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 682;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 684;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 686;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 687;
                            }
                        }

                        // 12 used, s[6] = 2, leaving 3.
                        if (s[4] == 5)
                        {
                            // 1,4,1,1,5,2,2,1 sums to 17 and returns 689.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 688;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 689;
                            }
                        }
                    }

                    // The prefix 1,4,1,2 uses 8 modules.
                    if (s[3] == 2)
                    {
                        // 1,4,1,2,4 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 4)
                        {
                            // 1,4,1,2,4,2,1,2 sums to 17 and returns 720.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 717;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 720;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 722;
                            }
                        }

                        // 1,4,1,2,5 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 5 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 724;
                        }
                    }

                    // 1,4,1,3,4 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 3 && s[4] == 4)
                    {
                        // 1,4,1,3,4,2,1,1 sums to 17 and returns 758.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 756;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 758;
                        }
                    }

                    // 1,4,1,4,4 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 4 && s[4] == 4 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 789;
                    }
                }

                // s[6] = s[4] - 4 mod 9: an s[4] of 1 gives 6, and an s[4] of 5 gives 1.
                if (s[2] == 2)
                {
                    // The prefix 1,4,2,1 uses 8 modules.
                    if (s[3] == 1)
                    {
                        // 1,4,2,1,1 uses 9 and s[6] = 6 makes 15, and 1 - 2 + 1 - 6 = -6.
                        if (s[4] == 1 && s[5] == 1 && s[6] == 6 && s[7] == 1)
                        {
                            return 818;
                        }

                        // 1,4,2,1,5 uses 13, s[6] = 1, leaving 3.
                        if (s[4] == 5)
                        {
                            // 1,4,2,1,5,2,1,1 sums to 17 and returns 835.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 2:
                                    return 833;
                                case 2 when s[6] == 1 && s[7] == 1:
                                    return 835;
                            }
                        }
                    }

                    // 1,4,2,2,5 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 2 && s[4] == 5 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 851;
                    }
                }

                // 1,4,3,1,1 uses 10; s[6] = 1 - 3 + 1 - 3 + 9 = 5, leaving 2.
                if (s[2] == 3 && s[3] == 1 && s[4] == 1 && s[5] == 1 && s[6] == 5 && s[7] == 1)
                {
                    return 891;
                }

                // 1,4,4,1,1 uses 11; s[6] = 4, leaving 2.
                if (s[2] == 4 && s[3] == 1 && s[4] == 1 && s[5] == 1 && s[6] == 4 && s[7] == 1)
                {
                    return 918;
                }
            }

            // s[1] of 5 leaves 11 modules after the first two widths.
            if (s[1] == 5)
            {
                // s[6] = s[4] - 3, so an s[4] of 4 or 5 gives 1 or 2.
                if (s[2] == 1)
                {
                    // The prefix 1,5,1,1 uses 8 modules.
                    if (s[3] == 1)
                    {
                        // 1,5,1,1,4 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 4)
                        {
                            // 1,5,1,1,4,2,1,2 sums to 17 and returns 814.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 812;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 814;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 815;
                            }
                        }

                        // 1,5,1,1,5 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 5 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 816;
                        }
                    }

                    // 1,5,1,2,4 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 2 && s[4] == 4)
                    {
                        // 1,5,1,2,4,1,1,2 sums to 17 and returns 832.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 832;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 834;
                        }
                    }

                    // 1,5,1,3,4 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 3 && s[4] == 4 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 850;
                    }
                }

                // 1,5,2,1,5 uses 14, and s[6] = 1 leaves 2.
                if (s[2] == 2 && s[3] == 1 && s[4] == 5 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                {
                    return 890;
                }
            }

            // s[1] of 6 leaves 10 modules, and s[2] is always 1 here.
            if (s[1] == 6 && s[2] == 1)
            {
                // 1,6,1,1,4 uses 13, s[6] = 1, leaving 3.
                if (s[3] == 1 && s[4] == 4)
                {
                    // 1,6,1,1,4,2,1,1 sums to 17 and returns 883.
                    switch (s[5])
                    {
                        case 1 when s[6] == 1 && s[7] == 2:
                            return 882;
                        case 2 when s[6] == 1 && s[7] == 1:
                            return 883;
                    }
                }

                // 1,6,1,2,4 uses 14 and s[6] = 1 makes 15.
                if (s[3] == 2 && s[4] == 4 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                {
                    return 889;
                }
            }
        }

        // With s[0] at 2, s[6] must equal s[4] - s[2] - 1 mod 9, and 15 modules remain after the
        // first width.
        if (*s == 2)
        {
            // The prefix 2,1 uses 3 modules, which leaves 14.
            if (s[1] == 1)
            {
                // s[6] = s[4] - 2, so an s[4] of 3 to 6 gives 1 to 4. An s[4] of 1 or 2 would need
                // 8 or 9.
                if (s[2] == 1)
                {
                    // The prefix 2,1,1,1 uses 5 modules.
                    if (s[3] == 1)
                    {
                        // 2,1,1,1,3 uses 8, s[6] = 1, leaving 8: 2+6 through 6+2.
                        if (s[4] == 3)
                        {
                            // 2,1,1,1,3,2,1,6 gives 2 - 1 + 3 - 1 = 3, sums to 17 and returns 30.
                            // s[5] starts at 2 because s[7] never goes past 6 and 8 - 6 = 2.
                            switch (s[5])
                            {
                                case 2 when s[6] == 1 && s[7] == 6:
                                    return 30;
                                case 3 when s[6] == 1 && s[7] == 5:
                                    return 33;
                                case 4 when s[6] == 1 && s[7] == 4:
                                    return 36;
                                case 5 when s[6] == 1 && s[7] == 3:
                                    return 38;
                                case 6 when s[6] == 1 && s[7] == 2:
                                    return 40;
                            }
                        }

                        // 9 used, s[6] = 2, leaving 6.
                        if (s[4] == 4)
                        {
                            // 2,1,1,1,4,3,2,3 sums to 17, gives 2 - 1 + 4 - 2 = 3 and returns 48.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 5:
                                    return 41;
                                case 2 when s[6] == 2 && s[7] == 4:
                                    return 45;
                                case 3 when s[6] == 2 && s[7] == 3:
                                    return 48;
                                case 4 when s[6] == 2 && s[7] == 2:
                                    return 51;
                                case 5 when s[6] == 2 && s[7] == 1:
                                    return 53;
                            }
                        }

                        // 10 used, s[6] = 3, leaving 4.
                        if (s[4] == 5)
                        {
                            // 2,1,1,1,5,2,3,2 sums to 17 and returns 58.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 3:
                                    return 55;
                                case 2 when s[6] == 3 && s[7] == 2:
                                    return 58;
                                case 3 when s[6] == 3 && s[7] == 1:
                                    return 60;
                            }
                        }

                        // 11 used plus s[6] = 4 leave 2.
                        if (s[4] == 6 && s[5] == 1 && s[6] == 4 && s[7] == 1)
                        {
                            return 63;
                        }
                    }

                    // The prefix 2,1,1,2 uses 6 modules.
                    if (s[3] == 2)
                    {
                        // 2,1,1,2,3 uses 9, s[6] = 1, leaving 7: 1+6 through 6+1.
                        if (s[4] == 3)
                        {
                            // All six pairs that sum to 7 appear, from 1+6 to 6+1. 2,1,1,2,3,4,1,3
                            // returns 98.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 6:
                                    return 90;
                                case 2 when s[6] == 1 && s[7] == 5:
                                    return 93;
                                case 3 when s[6] == 1 && s[7] == 4:
                                    return 96;
                                case 4 when s[6] == 1 && s[7] == 3:
                                    return 98;
                                case 5 when s[6] == 1 && s[7] == 2:
                                    return 100;
                                case 6 when s[6] == 1 && s[7] == 1:
                                    return 101;
                            }
                        }

                        // 10 used, s[6] = 2, leaving 5.
                        if (s[4] == 4)
                        {
                            // 2,1,1,2,4,2,2,3 sums to 17 and returns 106.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 4:
                                    return 103;
                                case 2 when s[6] == 2 && s[7] == 3:
                                    return 106;
                                case 3 when s[6] == 2 && s[7] == 2:
                                    return 109;
                                case 4 when s[6] == 2 && s[7] == 1:
                                    return 111;
                            }
                        }

                        // 11 used, s[6] = 3, leaving 3.
                        if (s[4] == 5)
                        {
                            // 2,1,1,2,5,1,3,2 sums to 17 and returns 114.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 2:
                                    return 114;
                                case 2 when s[6] == 3 && s[7] == 1:
                                    return 116;
                            }
                        }
                    }

                    // The prefix 2,1,1,3 uses 7 modules.
                    if (s[3] == 3)
                    {
                        // 2,1,1,3,3 uses 10, s[6] = 1, leaving 6.
                        if (s[4] == 3)
                        {
                            // 2,1,1,3,3,3,1,3 sums to 17 and returns 144.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 5:
                                    return 139;
                                case 2 when s[6] == 1 && s[7] == 4:
                                    return 142;
                                case 3 when s[6] == 1 && s[7] == 3:
                                    return 144;
                                case 4 when s[6] == 1 && s[7] == 2:
                                    return 146;
                                case 5 when s[6] == 1 && s[7] == 1:
                                    return 147;
                            }
                        }

                        // 11 used, s[6] = 2, leaving 4.
                        if (s[4] == 4)
                        {
                            // 2,1,1,3,4,2,2,2 sums to 17 and returns 152.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 149;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 152;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 154;
                            }
                        }

                        // 2,1,1,3,5 uses 12 and s[6] = 3 makes 15.
                        if (s[4] == 5 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            return 158;
                        }
                    }

                    // The prefix 2,1,1,4 uses 8 modules.
                    if (s[3] == 4)
                    {
                        // 2,1,1,4,3 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 3)
                        {
                            // 2,1,1,4,3,2,1,3 sums to 17 and returns 176.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 174;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 176;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 178;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 179;
                            }
                        }

                        // 12 used, s[6] = 2, leaving 3.
                        if (s[4] == 4)
                        {
                            // 2,1,1,4,4,1,2,2 sums to 17 and returns 181.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 181;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 183;
                            }
                        }
                    }

                    // The prefix 2,1,1,5 uses 9 modules.
                    if (s[3] == 5)
                    {
                        // 2,1,1,5,3 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 3)
                        {
                            // 2,1,1,5,3,2,1,2 sums to 17 and returns 198.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 196;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 198;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 199;
                            }
                        }

                        // 2,1,1,5,4 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 4 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 201;
                        }
                    }

                    // 2,1,1,6,3 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 6 && s[4] == 3)
                    {
                        // 2,1,1,6,3,1,1,2 sums to 17 and returns 208.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 208;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 209;
                        }
                    }
                }

                // s[6] = s[4] - 3: an s[4] of 4 gives 1, and an s[4] of 5 gives 2.
                if (s[2] == 2)
                {
                    // The prefix 2,1,2,1 uses 6 modules.
                    if (s[3] == 1)
                    {
                        // 2,1,2,1,4 uses 10, s[6] = 1, leaving 6.
                        if (s[4] == 4)
                        {
                            // 2,1,2,1,4,2,1,4 gives 2 - 2 + 4 - 1 = 3, sums to 17 and returns 310.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 5:
                                    return 307;
                                case 2 when s[6] == 1 && s[7] == 4:
                                    return 310;
                                case 3 when s[6] == 1 && s[7] == 3:
                                    return 313;
                                case 4 when s[6] == 1 && s[7] == 2:
                                    return 315;
                                case 5 when s[6] == 1 && s[7] == 1:
                                    return 317;
                            }
                        }

                        // 11 used plus s[6] = 2 leave 4, matched here only as 2+2.
                        if (s[4] == 5 && s[5] == 2 && s[6] == 2 && s[7] == 2)
                        {
                            return 325;
                        }
                    }

                    // The prefix 2,1,2,2 uses 7 modules.
                    if (s[3] == 2)
                    {
                        // 2,1,2,2,4 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 4)
                        {
                            // 2,1,2,2,4,3,1,2 sums to 17 and returns 375.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 370;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 373;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 375;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 377;
                            }
                        }

                        // 12 used plus s[6] = 2 leave 3, matched here only as 2+1.
                        if (s[4] == 5 && s[5] == 2 && s[6] == 2 && s[7] == 1)
                        {
                            return 384;
                        }
                    }

                    // 2,1,2,3,4 uses 12, s[6] = 1, leaving 4.
                    if (s[3] == 3 && s[4] == 4)
                    {
                        // 2,1,2,3,4,2,1,2 sums to 17 and returns 416.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 3:
                                return 414;
                            case 2 when s[6] == 1 && s[7] == 2:
                                return 416;
                            case 3 when s[6] == 1 && s[7] == 1:
                                return 418;
                        }
                    }

                    // 2,1,2,4,4 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 4 && s[4] == 4)
                    {
                        // 2,1,2,4,4,1,1,2 sums to 17 and returns 440.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 440;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 442;
                        }
                    }

                    // 2,1,2,5,4 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 5 && s[4] == 4 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 453;
                    }
                }

                // s[6] = s[4] - 4 mod 9: an s[4] of 1 gives 6, and an s[4] of 5 gives 1.
                if (s[2] == 3)
                {
                    // The prefix 2,1,3,1 uses 7 modules.
                    if (s[3] == 1)
                    {
                        // 2,1,3,1,1 uses 8, s[6] = 6, leaving 3.
                        if (s[4] == 1)
                        {
                            // 2,1,3,1,1,1,6,2 gives 2 - 3 + 1 - 6 = -6, sums to 17 and returns
                            // 550.
                            switch (s[5])
                            {
                                case 1 when s[6] == 6 && s[7] == 2:
                                    return 550;
                                case 2 when s[6] == 6 && s[7] == 1:
                                    return 553;
                            }
                        }

                        // 12 used, s[6] = 1, leaving 4.
                        if (s[4] == 5)
                        {
                            // 2,1,3,1,5,2,1,2 sums to 17 and returns 595.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 592;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 595;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 597;
                            }
                        }
                    }

                    // The prefix 2,1,3,2 uses 8 modules.
                    if (s[3] == 2)
                    {
                        // 2,1,3,2,1 uses 9 and s[6] = 6 makes 15.
                        if (s[4] == 1 && s[5] == 1 && s[6] == 6 && s[7] == 1)
                        {
                            return 612;
                        }

                        // 2,1,3,2,5 uses 13, s[6] = 1, leaving 3.
                        if (s[4] == 5)
                        {
                            // 2,1,3,2,5,2,1,1 sums to 17 and returns 639.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 2:
                                    return 637;
                                case 2 when s[6] == 1 && s[7] == 1:
                                    return 639;
                            }
                        }
                    }

                    // 2,1,3,3,5 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 3 && s[4] == 5 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 659;
                    }
                }

                // s[6] = s[4] - 5 mod 9: an s[4] of 1 gives 5, and an s[4] of 6 gives 1.
                if (s[2] == 4)
                {
                    // The prefix 2,1,4,1 uses 8 modules.
                    if (s[3] == 1)
                    {
                        // 2,1,4,1,1 uses 9, s[6] = 5, leaving 3.
                        if (s[4] == 1)
                        {
                            // 2,1,4,1,1,1,5,2 gives 2 - 4 + 1 - 5 = -6, sums to 17 and returns
                            // 763.
                            switch (s[5])
                            {
                                case 1 when s[6] == 5 && s[7] == 2:
                                    return 763;
                                case 2 when s[6] == 5 && s[7] == 1:
                                    return 765;
                            }
                        }

                        // 2,1,4,1,6 uses 14 and s[6] = 1 makes 15.
                        if (s[4] == 6 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                        {
                            return 788;
                        }
                    }

                    // 2,1,4,2,1 uses 10 and s[6] = 5 makes 15.
                    if (s[3] == 2 && s[4] == 1 && s[5] == 1 && s[6] == 5 && s[7] == 1)
                    {
                        return 793;
                    }
                }

                // s[6] = s[4] - 6 mod 9, so an s[4] of 1 gives 4.
                if (s[2] == 5)
                {
                    // 2,1,5,1,1 uses 10, s[6] = 4, leaving 3.
                    if (s[3] == 1 && s[4] == 1)
                    {
                        // 2,1,5,1,1,2,4,1 sums to 17, gives 2 - 5 + 1 - 4 = -6 and returns 862.
                        switch (s[5])
                        {
                            case 1 when s[6] == 4 && s[7] == 2:
                                return 860;
                            case 2 when s[6] == 4 && s[7] == 1:
                                return 862;
                        }
                    }

                    // 2,1,5,2,1 uses 11 and s[6] = 4 makes 15.
                    if (s[3] == 2 && s[4] == 1 && s[5] == 1 && s[6] == 4 && s[7] == 1)
                    {
                        return 870;
                    }
                }

                // s[6] = s[4] - 7 mod 9, so an s[4] of 1 gives 3.
                if (s[2] == 6)
                {
                    // 2,1,6,1,1 uses 11, s[6] = 3, leaving 3.
                    if (s[3] == 1 && s[4] == 1)
                    {
                        // 2,1,6,1,1,1,3,2 sums to 17, gives 2 - 6 + 1 - 3 = -6 and returns 901.
                        switch (s[5])
                        {
                            case 1 when s[6] == 3 && s[7] == 2:
                                return 901;
                            case 2 when s[6] == 3 && s[7] == 1:
                                return 903;
                        }
                    }

                    // 2,1,6,2,1 uses 12 and s[6] = 3 makes 15.
                    if (s[3] == 2 && s[4] == 1 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                    {
                        return 911;
                    }
                }
            }

            // s[1] of 2 leaves 13 modules; the s[6] rules match those of the s[1] == 1 block.
            if (s[1] == 2)
            {
                // s[6] = s[4] - 2, as under 2,1.
                if (s[2] == 1)
                {
                    // The prefix 2,2,1,1 uses 6 modules.
                    if (s[3] == 1)
                    {
                        // 2,2,1,1,3 uses 9, s[6] = 1, leaving 7.
                        if (s[4] == 3)
                        {
                            // 2,2,1,1,3,3,1,4 sums to 17 and returns 240.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 6:
                                    return 234;
                                case 2 when s[6] == 1 && s[7] == 5:
                                    return 237;
                                case 3 when s[6] == 1 && s[7] == 4:
                                    return 240;
                                case 4 when s[6] == 1 && s[7] == 3:
                                    return 242;
                                case 5 when s[6] == 1 && s[7] == 2:
                                    return 244;
                                case 6 when s[6] == 1 && s[7] == 1:
                                    return 245;
                            }
                        }

                        // 10 used, s[6] = 2, leaving 5.
                        if (s[4] == 4)
                        {
                            // 2,2,1,1,4,4,2,1 sums to 17 and returns 255.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 4:
                                    return 247;
                                case 2 when s[6] == 2 && s[7] == 3:
                                    return 250;
                                case 3 when s[6] == 2 && s[7] == 2:
                                    return 253;
                                case 4 when s[6] == 2 && s[7] == 1:
                                    return 255;
                            }
                        }

                        // 11 used, s[6] = 3, leaving 3.
                        if (s[4] == 5)
                        {
                            // 2,2,1,1,5,2,3,1 sums to 17 and returns 260.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 2:
                                    return 258;
                                case 2 when s[6] == 3 && s[7] == 1:
                                    return 260;
                            }
                        }
                    }

                    // The prefix 2,2,1,2 uses 7 modules.
                    if (s[3] == 2)
                    {
                        // 2,2,1,2,3 uses 10, s[6] = 1, leaving 6.
                        if (s[4] == 3)
                        {
                            // There is no case for s[5] of 3. 2,2,1,2,3,4,1,2 sums to 17 and
                            // returns 314.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 5:
                                    return 304;
                                case 2 when s[6] == 1 && s[7] == 4:
                                    return 308;
                                case 4 when s[6] == 1 && s[7] == 2:
                                    return 314;
                                case 5 when s[6] == 1 && s[7] == 1:
                                    return 316;
                            }
                        }

                        // 11 used, s[6] = 2, leaving 4.
                        if (s[4] == 4)
                        {
                            // 2,2,1,2,4,2,2,2 sums to 17 and returns 323.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 319;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 323;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 326;
                            }
                        }

                        // 2,2,1,2,5 uses 12 and s[6] = 3 makes 15.
                        if (s[4] == 5 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            return 332;
                        }
                    }

                    // The prefix 2,2,1,3 uses 8 modules.
                    if (s[3] == 3)
                    {
                        // 2,2,1,3,3 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 3)
                        {
                            // Cases cover s[5] of 1, 2 and 4. An s[5] of 3 with s[7] of 2 returns
                            // -1. 2,2,1,3,3,4,1,1 returns 376.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 368;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 371;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 376;
                            }
                        }

                        // 12 used, s[6] = 2, leaving 3.
                        if (s[4] == 4)
                        {
                            // 2,2,1,3,4,1,2,2 sums to 17 and returns 379.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 379;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 382;
                            }
                        }
                    }

                    // The prefix 2,2,1,4 uses 9 modules.
                    if (s[3] == 4)
                    {
                        // 2,2,1,4,3 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 3)
                        {
                            // Cases cover s[5] of 1 and 3. 2,2,1,4,3,3,1,1 returns 417, while an
                            // s[5] of 2 with s[7] of 2 returns -1.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 412;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 417;
                            }
                        }

                        // 2,2,1,4,4 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 4 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 420;
                        }
                    }

                    // 2,2,1,5,3 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 5 && s[4] == 3)
                    {
                        // 2,2,1,5,3,2,1,1 sums to 17 and returns 441.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 439;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 441;
                        }
                    }

                    // 2,2,1,6,3 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 6 && s[4] == 3 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 452;
                    }
                }

                // s[6] = s[4] - 3 mod 9.
                if (s[2] == 2)
                {
                    // The prefix 2,2,2,1 uses 7 modules.
                    if (s[3] == 1)
                    {
                        // 2,2,2,1,4 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 4)
                        {
                            // 2,2,2,1,4,3,1,2 gives 2 - 2 + 4 - 1 = 3, sums to 17 and returns 531.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 526;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 529;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 531;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 533;
                            }
                        }

                        // 2,2,2,1,5 uses 12 and s[6] = 2 makes 14, which leaves 3. Only the 2+1
                        // split is matched, so 1+2 returns -1.
                        if (s[4] == 5 && s[5] == 2 && s[6] == 2 && s[7] == 1)
                        {
                            return 540;
                        }
                    }

                    // 2,2,2,2,4 uses 12, s[6] = 1, leaving 4.
                    if (s[3] == 2 && s[4] == 4)
                    {
                        // 2,2,2,2,4,2,1,2 sums to 17 and returns 593.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 3:
                                return 590;
                            case 2 when s[6] == 1 && s[7] == 2:
                                return 593;
                            case 3 when s[6] == 1 && s[7] == 1:
                                return 596;
                        }
                    }

                    // 2,2,2,3,4 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 3 && s[4] == 4)
                    {
                        // 2,2,2,3,4,1,1,2 sums to 17 and returns 635.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 635;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 638;
                        }
                    }

                    // 2,2,2,4,4 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 4 && s[4] == 4 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 658;
                    }
                }

                // s[6] = s[4] - 4 mod 9.
                if (s[2] == 3)
                {
                    // The prefix 2,2,3,1 uses 8 modules.
                    if (s[3] == 1)
                    {
                        // 2,2,3,1,1 uses 9 and s[6] = 6 makes 15, and 2 - 3 + 1 - 6 = -6.
                        if (s[4] == 1 && s[5] == 1 && s[6] == 6 && s[7] == 1)
                        {
                            return 728;
                        }

                        // 2,2,3,1,5 uses 13, s[6] = 1, leaving 3.
                        if (s[4] == 5)
                        {
                            // 2,2,3,1,5,2,1,1 sums to 17 and returns 755.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 2:
                                    return 753;
                                case 2 when s[6] == 1 && s[7] == 1:
                                    return 755;
                            }
                        }
                    }

                    // 2,2,3,2,5 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 2 && s[4] == 5 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 787;
                    }
                }

                // 2,2,4,1,1 uses 10; s[6] = 2 - 4 + 1 - 3 + 9 = 5, leaving 2.
                if (s[2] == 4 && s[3] == 1 && s[4] == 1 && s[5] == 1 && s[6] == 5 && s[7] == 1)
                {
                    return 854;
                }

                // 2,2,5,1,1 uses 11 and s[6] = 4, leaving 2.
                if (s[2] == 5 && s[3] == 1 && s[4] == 1 && s[5] == 1 && s[6] == 4 && s[7] == 1)
                {
                    return 895;
                }

                // 2,2,6,1,1 uses 12 and s[6] = 3, leaving 2.
                if (s[2] == 6 && s[3] == 1 && s[4] == 1 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                {
                    return 922;
                }
            }

            // s[1] of 3 leaves 12 modules after the first two widths.
            if (s[1] == 3)
            {
                // s[6] = s[4] - 2.
                if (s[2] == 1)
                {
                    // The prefix 2,3,1,1 uses 7 modules.
                    if (s[3] == 1)
                    {
                        // 2,3,1,1,3 uses 10, s[6] = 1, leaving 6.
                        if (s[4] == 3)
                        {
                            // 2,3,1,1,3,3,1,3 sums to 17 and returns 477.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 5:
                                    return 472;
                                case 2 when s[6] == 1 && s[7] == 4:
                                    return 475;
                                case 3 when s[6] == 1 && s[7] == 3:
                                    return 477;
                                case 4 when s[6] == 1 && s[7] == 2:
                                    return 479;
                                case 5 when s[6] == 1 && s[7] == 1:
                                    return 480;
                            }
                        }

                        // 11 used, s[6] = 2, leaving 4.
                        if (s[4] == 4)
                        {
                            // 2,3,1,1,4,1,2,3 sums to 17 and returns 482.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 482;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 485;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 487;
                            }
                        }

                        // 2,3,1,1,5 uses 12 and s[6] = 3 makes 15.
                        if (s[4] == 5 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            return 491;
                        }
                    }

                    // The prefix 2,3,1,2 uses 8 modules.
                    if (s[3] == 2)
                    {
                        // 2,3,1,2,3 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 3)
                        {
                            // There is no case for s[5] of 3. 2,3,1,2,3,2,1,3 sums to 17 and
                            // returns 527.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 524;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 527;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 532;
                            }
                        }

                        // 12 used, s[6] = 2, leaving 3.
                        if (s[4] == 4)
                        {
                            // 2,3,1,2,4,2,2,1 sums to 17 and returns 538.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 535;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 538;
                            }
                        }
                    }

                    // The prefix 2,3,1,3 uses 9 modules.
                    if (s[3] == 3)
                    {
                        // 2,3,1,3,3 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 3)
                        {
                            // 2,3,1,3,3,3,1,1 sums to 17 and returns 594.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 588;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 591;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 594;
                            }
                        }

                        // 2,3,1,3,4 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 4 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 599;
                        }
                    }

                    // 2,3,1,4,3 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 4 && s[4] == 3)
                    {
                        // 2,3,1,4,3,1,1,2 sums to 17 and returns 634.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 634;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 636;
                        }
                    }

                    // 2,3,1,5,3 uses 14 and s[6] = 1 makes 15, so s[5] and s[7] must both be 1.
                    if (s[3] == 5 && s[4] == 3 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 657;
                    }
                }

                // s[6] = s[4] - 3, so an s[4] of 4 gives 1.
                if (s[2] == 2)
                {
                    // 2,3,2,1,4 uses 12, s[6] = 1, leaving 4.
                    if (s[3] == 1 && s[4] == 4)
                    {
                        // 2,3,2,1,4,2,1,2 sums to 17 and returns 714.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 3:
                                return 712;
                            case 2 when s[6] == 1 && s[7] == 2:
                                return 714;
                            case 3 when s[6] == 1 && s[7] == 1:
                                return 716;
                        }
                    }

                    // 2,3,2,2,4 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 2 && s[4] == 4)
                    {
                        // 2,3,2,2,4,2,1,1 sums to 17 and returns 754.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 751;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 754;
                        }
                    }

                    // 2,3,2,3,4 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 3 && s[4] == 4 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 786;
                    }
                }

                // 2,3,3,1,5 uses 14, and s[6] = 1 leaves 2.
                if (s[2] == 3 && s[3] == 1 && s[4] == 5 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                {
                    return 849;
                }
            }

            // s[1] of 4 leaves 11 modules after the first two widths.
            if (s[1] == 4)
            {
                // s[6] = s[4] - 2.
                if (s[2] == 1)
                {
                    // The prefix 2,4,1,1 uses 8 modules.
                    if (s[3] == 1)
                    {
                        // 2,4,1,1,3 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 3)
                        {
                            // 2,4,1,1,3,2,1,3 sums to 17 and returns 678.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 676;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 678;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 680;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 681;
                            }
                        }

                        // 12 used, s[6] = 2, leaving 3.
                        if (s[4] == 4)
                        {
                            // 2,4,1,1,4,1,2,2 sums to 17 and returns 683.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 683;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 685;
                            }
                        }
                    }

                    // The prefix 2,4,1,2 uses 9 modules.
                    if (s[3] == 2)
                    {
                        // 2,4,1,2,3 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 3)
                        {
                            // 2,4,1,2,3,3,1,1 sums to 17 and returns 715.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 710;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 713;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 715;
                            }
                        }

                        // 2,4,1,2,4 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 4 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 718;
                        }
                    }

                    // 2,4,1,3,3 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 3 && s[4] == 3)
                    {
                        // 2,4,1,3,3,2,1,1 sums to 17 and returns 752.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 750;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 752;
                        }
                    }

                    // 2,4,1,4,3 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 4 && s[4] == 3 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 785;
                    }
                }

                // s[6] = s[4] - 3, so the tested s[4] of 4 gives 1.
                if (s[2] == 2)
                {
                    // 2,4,2,1,4 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 1 && s[4] == 4)
                    {
                        // 2,4,2,1,4,1,1,2 sums to 17 and returns 829.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 829;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 831;
                        }
                    }

                    // 2,4,2,2,4 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 2 && s[4] == 4 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 848;
                    }
                }
            }

            // s[1] of 5 leaves 10 modules after the first two widths.
            if (s[1] == 5)
            {
                // s[6] = s[4] - 2.
                if (s[2] == 1)
                {
                    // The prefix 2,5,1,1 uses 9 modules.
                    if (s[3] == 1)
                    {
                        // 2,5,1,1,3 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 3)
                        {
                            // 2,5,1,1,3,2,1,2 sums to 17 and returns 810.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 808;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 810;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 811;
                            }
                        }

                        // 2,5,1,1,4 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 4 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 813;
                        }
                    }

                    // 2,5,1,2,3 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 2 && s[4] == 3)
                    {
                        // 2,5,1,2,3,2,1,1 sums to 17 and returns 830.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 828;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 830;
                        }
                    }

                    // 2,5,1,3,3 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 3 && s[4] == 3 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 847;
                    }
                }

                // 2,5,2,1,4 uses 14, and s[6] = 4 - 2 - 1 = 1 makes 15.
                if (s[2] == 2 && s[3] == 1 && s[4] == 4 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                {
                    return 888;
                }
            }

            // s[1] of 6 leaves 9 modules, and s[2] is always 1 here.
            if (s[1] == 6 && s[2] == 1)
            {
                // 2,6,1,1,3 uses 13, s[6] = 1, leaving 3.
                if (s[3] == 1 && s[4] == 3)
                {
                    // 2,6,1,1,3,1,1,2 sums to 17 and returns 880.
                    switch (s[5])
                    {
                        case 1 when s[6] == 1 && s[7] == 2:
                            return 880;
                        case 2 when s[6] == 1 && s[7] == 1:
                            return 881;
                    }
                }

                // 2,6,1,2,3 uses 14 and s[6] = 1 makes 15.
                if (s[3] == 2 && s[4] == 3 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                {
                    return 887;
                }
            }
        }

        // With s[0] at 3, s[6] must equal s[4] - s[2] mod 9, and 14 modules remain after the first
        // width.
        if (*s == 3)
        {
            // The prefix 3,1 uses 4 modules, which leaves 13.
            if (s[1] == 1)
            {
                // s[6] = s[4] - 1, so an s[4] of 2 to 5 gives 1 to 4.
                if (s[2] == 1)
                {
                    // The prefix 3,1,1,1 uses 6 modules.
                    if (s[3] == 1)
                    {
                        // 3,1,1,1,2 uses 8, s[6] = 1, leaving 8: 2+6 through 6+2.
                        if (s[4] == 2)
                        {
                            // 3,1,1,1,2,2,1,6 gives 3 - 1 + 2 - 1 = 3, sums to 17 and returns 16.
                            switch (s[5])
                            {
                                case 2 when s[6] == 1 && s[7] == 6:
                                    return 16;
                                case 3 when s[6] == 1 && s[7] == 5:
                                    return 19;
                                case 4 when s[6] == 1 && s[7] == 4:
                                    return 22;
                                case 5 when s[6] == 1 && s[7] == 3:
                                    return 24;
                                case 6 when s[6] == 1 && s[7] == 2:
                                    return 26;
                            }
                        }

                        // 9 used, s[6] = 2, leaving 6.
                        if (s[4] == 3)
                        {
                            // 3,1,1,1,3,4,2,2 sums to 17 and returns 37.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 5:
                                    return 27;
                                case 2 when s[6] == 2 && s[7] == 4:
                                    return 31;
                                case 3 when s[6] == 2 && s[7] == 3:
                                    return 34;
                                case 4 when s[6] == 2 && s[7] == 2:
                                    return 37;
                                case 5 when s[6] == 2 && s[7] == 1:
                                    return 39;
                            }
                        }

                        // 10 used, s[6] = 3, leaving 4.
                        if (s[4] == 4)
                        {
                            // 3,1,1,1,4,1,3,3 sums to 17 and returns 42.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 3:
                                    return 42;
                                case 2 when s[6] == 3 && s[7] == 2:
                                    return 46;
                                case 3 when s[6] == 3 && s[7] == 1:
                                    return 49;
                            }
                        }

                        // 3,1,1,1,5 uses 11 and s[6] = 4 makes 15.
                        if (s[4] == 5 && s[5] == 1 && s[6] == 4 && s[7] == 1)
                        {
                            return 56;
                        }
                    }

                    // The prefix 3,1,1,2 uses 7 modules.
                    if (s[3] == 2)
                    {
                        // 3,1,1,2,2 uses 9, s[6] = 1, leaving 7.
                        if (s[4] == 2)
                        {
                            // All six pairs that sum to 7 appear. 3,1,1,2,2,6,1,1 sums to 17 and
                            // returns 89.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 6:
                                    return 78;
                                case 2 when s[6] == 1 && s[7] == 5:
                                    return 81;
                                case 3 when s[6] == 1 && s[7] == 4:
                                    return 84;
                                case 4 when s[6] == 1 && s[7] == 3:
                                    return 86;
                                case 5 when s[6] == 1 && s[7] == 2:
                                    return 88;
                                case 6 when s[6] == 1 && s[7] == 1:
                                    return 89;
                            }
                        }

                        // 10 used, s[6] = 2, leaving 5.
                        if (s[4] == 3)
                        {
                            // 3,1,1,2,3,2,2,3 sums to 17 and returns 94.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 4:
                                    return 91;
                                case 2 when s[6] == 2 && s[7] == 3:
                                    return 94;
                                case 3 when s[6] == 2 && s[7] == 2:
                                    return 97;
                                case 4 when s[6] == 2 && s[7] == 1:
                                    return 99;
                            }
                        }

                        // 11 used, s[6] = 3, leaving 3.
                        if (s[4] == 4)
                        {
                            // 3,1,1,2,4,1,3,2 sums to 17 and returns 104.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 2:
                                    return 104;
                                case 2 when s[6] == 3 && s[7] == 1:
                                    return 107;
                            }
                        }
                    }

                    // The prefix 3,1,1,3 uses 8 modules.
                    if (s[3] == 3)
                    {
                        // 3,1,1,3,2 uses 10, s[6] = 1, leaving 6.
                        if (s[4] == 2)
                        {
                            // 3,1,1,3,2,4,1,2 sums to 17 and returns 137.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 5:
                                    return 130;
                                case 2 when s[6] == 1 && s[7] == 4:
                                    return 133;
                                case 3 when s[6] == 1 && s[7] == 3:
                                    return 135;
                                case 4 when s[6] == 1 && s[7] == 2:
                                    return 137;
                                case 5 when s[6] == 1 && s[7] == 1:
                                    return 138;
                            }
                        }

                        // 11 used, s[6] = 2, leaving 4.
                        if (s[4] == 3)
                        {
                            // 3,1,1,3,3,3,2,1 sums to 17 and returns 145.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 140;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 143;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 145;
                            }
                        }

                        // 3,1,1,3,4 uses 12 and s[6] = 3 makes 15.
                        if (s[4] == 4 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            return 150;
                        }
                    }

                    // The prefix 3,1,1,4 uses 9 modules.
                    if (s[3] == 4)
                    {
                        // 3,1,1,4,2 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 2)
                        {
                            // 3,1,1,4,2,1,1,4 sums to 17 and returns 168.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 168;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 170;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 172;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 173;
                            }
                        }

                        // 12 used, s[6] = 2, leaving 3.
                        if (s[4] == 3)
                        {
                            // 3,1,1,4,3,2,2,1 sums to 17 and returns 177.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 175;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 177;
                            }
                        }
                    }

                    // The prefix 3,1,1,5 uses 10 modules.
                    if (s[3] == 5)
                    {
                        // 3,1,1,5,2 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 2)
                        {
                            // 3,1,1,5,2,3,1,1 sums to 17 and returns 195.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 192;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 194;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 195;
                            }
                        }

                        // 3,1,1,5,3 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 3 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 197;
                        }
                    }

                    // 3,1,1,6,2 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 6 && s[4] == 2)
                    {
                        // 3,1,1,6,2,2,1,1 sums to 17 and returns 207.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 206;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 207;
                        }
                    }
                }

                // s[6] = s[4] - 2: an s[4] of 3 gives 1, and an s[4] of 4 gives 2.
                if (s[2] == 2)
                {
                    // The prefix 3,1,2,1 uses 7 modules.
                    if (s[3] == 1)
                    {
                        // 3,1,2,1,3 uses 10, s[6] = 1, leaving 6.
                        if (s[4] == 3)
                        {
                            // 3,1,2,1,3,3,1,3 gives 3 - 2 + 3 - 1 = 3, sums to 17 and returns 299.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 5:
                                    return 293;
                                case 2 when s[6] == 1 && s[7] == 4:
                                    return 296;
                                case 3 when s[6] == 1 && s[7] == 3:
                                    return 299;
                                case 4 when s[6] == 1 && s[7] == 2:
                                    return 301;
                                case 5 when s[6] == 1 && s[7] == 1:
                                    return 303;
                            }
                        }

                        // 11 used plus s[6] = 2 leave 4, matched here only as 2+2.
                        if (s[4] == 4 && s[5] == 2 && s[6] == 2 && s[7] == 2)
                        {
                            return 311;
                        }
                    }

                    // The prefix 3,1,2,2 uses 8 modules.
                    if (s[3] == 2)
                    {
                        // 3,1,2,2,3 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 3)
                        {
                            // 3,1,2,2,3,1,1,4 sums to 17 and returns 360.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 360;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 363;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 365;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 367;
                            }
                        }

                        // 12 used plus s[6] = 2 leave 3, matched here only as 2+1.
                        if (s[4] == 4 && s[5] == 2 && s[6] == 2 && s[7] == 1)
                        {
                            return 374;
                        }
                    }

                    // The prefix 3,1,2,3 uses 9 modules.
                    if (s[3] == 3)
                    {
                        // 3,1,2,3,3 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 3)
                        {
                            // 3,1,2,3,3,2,1,2 sums to 17 and returns 409.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 407;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 409;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 411;
                            }
                        }

                        // 3,1,2,3,4 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 4 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 415;
                        }
                    }

                    // 3,1,2,4,3 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 4 && s[4] == 3)
                    {
                        // 3,1,2,4,3,2,1,1 sums to 17 and returns 438.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 436;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 438;
                        }
                    }

                    // 3,1,2,5,3 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 5 && s[4] == 3 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 451;
                    }
                }

                // s[6] = s[4] - 3, so an s[4] of 4 gives 1.
                if (s[2] == 3)
                {
                    // 3,1,3,1,4 uses 12, s[6] = 1, leaving 4.
                    if (s[3] == 1 && s[4] == 4)
                    {
                        // 3,1,3,1,4,2,1,2 gives 3 - 3 + 4 - 1 = 3, sums to 17 and returns 585.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 3:
                                return 582;
                            case 2 when s[6] == 1 && s[7] == 2:
                                return 585;
                            case 3 when s[6] == 1 && s[7] == 1:
                                return 587;
                        }
                    }

                    // 3,1,3,2,4 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 2 && s[4] == 4)
                    {
                        // 3,1,3,2,4,1,1,2 sums to 17 and returns 631.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 631;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 633;
                        }
                    }

                    // 3,1,3,3,4 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 3 && s[4] == 4 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 656;
                    }
                }

                // 3,1,4,1,5 uses 14, and s[6] = 5 - 4 = 1 leaves 2.
                if (s[2] == 4 && s[3] == 1 && s[4] == 5 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                {
                    return 784;
                }
            }

            // s[1] of 2 leaves 12 modules after the first two widths.
            if (s[1] == 2)
            {
                // s[6] = s[4] - 1, as under 3,1.
                if (s[2] == 1)
                {
                    // The prefix 3,2,1,1 uses 7 modules.
                    if (s[3] == 1)
                    {
                        // 3,2,1,1,2 uses 9, s[6] = 1, leaving 7.
                        if (s[4] == 2)
                        {
                            // 3,2,1,1,2,4,1,3 sums to 17 and returns 230.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 6:
                                    return 222;
                                case 2 when s[6] == 1 && s[7] == 5:
                                    return 225;
                                case 3 when s[6] == 1 && s[7] == 4:
                                    return 228;
                                case 4 when s[6] == 1 && s[7] == 3:
                                    return 230;
                                case 5 when s[6] == 1 && s[7] == 2:
                                    return 232;
                                case 6 when s[6] == 1 && s[7] == 1:
                                    return 233;
                            }
                        }

                        // 10 used, s[6] = 2, leaving 5.
                        if (s[4] == 3)
                        {
                            // 3,2,1,1,3,3,2,2 sums to 17 and returns 241.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 4:
                                    return 235;
                                case 2 when s[6] == 2 && s[7] == 3:
                                    return 238;
                                case 3 when s[6] == 2 && s[7] == 2:
                                    return 241;
                                case 4 when s[6] == 2 && s[7] == 1:
                                    return 243;
                            }
                        }

                        // 11 used, s[6] = 3, leaving 3.
                        if (s[4] == 4)
                        {
                            // 3,2,1,1,4,2,3,1 sums to 17 and returns 251.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 2:
                                    return 248;
                                case 2 when s[6] == 3 && s[7] == 1:
                                    return 251;
                            }
                        }
                    }

                    // The prefix 3,2,1,2 uses 8 modules.
                    if (s[3] == 2)
                    {
                        // 3,2,1,2,2 uses 10, s[6] = 1, leaving 6.
                        if (s[4] == 2)
                        {
                            // There is no case for s[5] of 3. 3,2,1,2,2,5,1,1 sums to 17 and
                            // returns 302.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 5:
                                    return 290;
                                case 2 when s[6] == 1 && s[7] == 4:
                                    return 294;
                                case 4 when s[6] == 1 && s[7] == 2:
                                    return 300;
                                case 5 when s[6] == 1 && s[7] == 1:
                                    return 302;
                            }
                        }

                        // 11 used, s[6] = 2, leaving 4.
                        if (s[4] == 3)
                        {
                            // 3,2,1,2,3,3,2,1 sums to 17 and returns 312.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 305;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 309;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 312;
                            }
                        }

                        // 3,2,1,2,4 uses 12 and s[6] = 3 makes 15.
                        if (s[4] == 4 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            return 320;
                        }
                    }

                    // The prefix 3,2,1,3 uses 9 modules.
                    if (s[3] == 3)
                    {
                        // 3,2,1,3,2 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 2)
                        {
                            // Cases cover s[5] of 1, 2 and 4. 3,2,1,3,2,1,1,4 sums to 17 and
                            // returns 358.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 358;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 361;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 366;
                            }
                        }

                        // 12 used, s[6] = 2, leaving 3.
                        if (s[4] == 3)
                        {
                            // 3,2,1,3,3,1,2,2 sums to 17 and returns 369.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 369;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 372;
                            }
                        }
                    }

                    // The prefix 3,2,1,4 uses 10 modules.
                    if (s[3] == 4)
                    {
                        // 3,2,1,4,2 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 2)
                        {
                            // 3,2,1,4,2,2,1,2 sums to 17 and returns 408.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 405;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 408;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 410;
                            }
                        }

                        // 3,2,1,4,3 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 3 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 413;
                        }
                    }

                    // 3,2,1,5,2 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 5 && s[4] == 2)
                    {
                        // 3,2,1,5,2,1,1,2 sums to 17 and returns 435.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 435;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 437;
                        }
                    }

                    // 3,2,1,6,2 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 6 && s[4] == 2 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 450;
                    }
                }

                // s[6] = s[4] - 2.
                if (s[2] == 2)
                {
                    // The prefix 3,2,2,1 uses 8 modules.
                    if (s[3] == 1)
                    {
                        // 3,2,2,1,3 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 3)
                        {
                            // 3,2,2,1,3,2,1,3 gives 3 - 2 + 3 - 1 = 3, sums to 17 and returns 519.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 516;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 519;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 521;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 523;
                            }
                        }

                        // 3,2,2,1,4 uses 12 and s[6] = 2 makes 14, which leaves 3. Only the 2+1
                        // split is matched.
                        if (s[4] == 4 && s[5] == 2 && s[6] == 2 && s[7] == 1)
                        {
                            return 530;
                        }
                    }

                    // 3,2,2,2,3 uses 12, s[6] = 1, leaving 4.
                    if (s[3] == 2 && s[4] == 3)
                    {
                        // 3,2,2,2,3,3,1,1 sums to 17 and returns 586.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 3:
                                return 580;
                            case 2 when s[6] == 1 && s[7] == 2:
                                return 583;
                            case 3 when s[6] == 1 && s[7] == 1:
                                return 586;
                        }
                    }

                    // 3,2,2,3,3 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 3 && s[4] == 3)
                    {
                        // 3,2,2,3,3,2,1,1 sums to 17 and returns 632.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 629;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 632;
                        }
                    }

                    // 3,2,2,4,3 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 4 && s[4] == 3 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 655;
                    }
                }

                // s[6] = s[4] - 3, so the tested s[4] of 4 gives 1.
                if (s[2] == 3)
                {
                    // 3,2,3,1,4 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 1 && s[4] == 4)
                    {
                        // 3,2,3,1,4,1,1,2 sums to 17 and returns 747.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 747;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 749;
                        }
                    }

                    // 3,2,3,2,4 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 2 && s[4] == 4 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 783;
                    }
                }
            }

            // s[1] of 3 leaves 11 modules after the first two widths.
            if (s[1] == 3)
            {
                // s[6] = s[4] - 1.
                if (s[2] == 1)
                {
                    // The prefix 3,3,1,1 uses 8 modules.
                    if (s[3] == 1)
                    {
                        // 3,3,1,1,2 uses 10, s[6] = 1, leaving 6.
                        if (s[4] == 2)
                        {
                            // 3,3,1,1,2,3,1,3 sums to 17 and returns 468.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 5:
                                    return 463;
                                case 2 when s[6] == 1 && s[7] == 4:
                                    return 466;
                                case 3 when s[6] == 1 && s[7] == 3:
                                    return 468;
                                case 4 when s[6] == 1 && s[7] == 2:
                                    return 470;
                                case 5 when s[6] == 1 && s[7] == 1:
                                    return 471;
                            }
                        }

                        // 11 used, s[6] = 2, leaving 4.
                        if (s[4] == 3)
                        {
                            // 3,3,1,1,3,2,2,2 sums to 17 and returns 476.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 473;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 476;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 478;
                            }
                        }

                        // 3,3,1,1,4 uses 12 and s[6] = 3 makes 15.
                        if (s[4] == 4 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            return 483;
                        }
                    }

                    // The prefix 3,3,1,2 uses 9 modules.
                    if (s[3] == 2)
                    {
                        // 3,3,1,2,2 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 2)
                        {
                            // There is no case for s[5] of 3. 3,3,1,2,2,4,1,1 sums to 17 and
                            // returns 522.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 514;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 517;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 522;
                            }
                        }

                        // 12 used, s[6] = 2, leaving 3.
                        if (s[4] == 3)
                        {
                            // 3,3,1,2,3,1,2,2 sums to 17 and returns 525.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 525;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 528;
                            }
                        }
                    }

                    // The prefix 3,3,1,3 uses 10 modules.
                    if (s[3] == 3)
                    {
                        // 3,3,1,3,2 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 2)
                        {
                            // 3,3,1,3,2,2,1,2 sums to 17 and returns 581.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 578;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 581;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 584;
                            }
                        }

                        // 3,3,1,3,3 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 3 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 589;
                        }
                    }

                    // 3,3,1,4,2 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 4 && s[4] == 2)
                    {
                        // 3,3,1,4,2,1,1,2 sums to 17 and returns 628.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 628;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 630;
                        }
                    }

                    // 3,3,1,5,2 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 5 && s[4] == 2 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 654;
                    }
                }

                // s[6] = s[4] - 2, so the tested s[4] of 3 gives 1.
                if (s[2] == 2)
                {
                    // 3,3,2,1,3 uses 12, s[6] = 1, leaving 4.
                    if (s[3] == 1 && s[4] == 3)
                    {
                        // 3,3,2,1,3,3,1,1 sums to 17 and returns 709.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 3:
                                return 705;
                            case 2 when s[6] == 1 && s[7] == 2:
                                return 707;
                            case 3 when s[6] == 1 && s[7] == 1:
                                return 709;
                        }
                    }

                    // 3,3,2,2,3 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 2 && s[4] == 3)
                    {
                        // 3,3,2,2,3,2,1,1 sums to 17 and returns 748.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 745;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 748;
                        }
                    }

                    // 3,3,2,3,3 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 3 && s[4] == 3 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 782;
                    }
                }

                // 3,3,3,1,4 uses 14, and s[6] = 4 - 3 = 1 makes 15.
                if (s[2] == 3 && s[3] == 1 && s[4] == 4 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                {
                    return 846;
                }
            }

            // s[1] of 4 leaves 10 modules after the first two widths.
            if (s[1] == 4)
            {
                // s[6] = s[4] - 1.
                if (s[2] == 1)
                {
                    // The prefix 3,4,1,1 uses 9 modules.
                    if (s[3] == 1)
                    {
                        // 3,4,1,1,2 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 2)
                        {
                            // 3,4,1,1,2,1,1,4 sums to 17 and returns 670.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 670;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 672;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 674;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 675;
                            }
                        }

                        // 12 used, s[6] = 2, leaving 3.
                        if (s[4] == 3)
                        {
                            // 3,4,1,1,3,2,2,1 sums to 17 and returns 679.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 677;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 679;
                            }
                        }
                    }

                    // The prefix 3,4,1,2 uses 10 modules.
                    if (s[3] == 2)
                    {
                        // 3,4,1,2,2 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 2)
                        {
                            // 3,4,1,2,2,3,1,1 sums to 17 and returns 708.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 703;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 706;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 708;
                            }
                        }

                        // 3,4,1,2,3 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 3 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 711;
                        }
                    }

                    // 3,4,1,3,2 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 3 && s[4] == 2)
                    {
                        // 3,4,1,3,2,2,1,1 sums to 17 and returns 746.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 744;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 746;
                        }
                    }

                    // 3,4,1,4,2 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 4 && s[4] == 2 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 781;
                    }
                }

                // s[6] = s[4] - 2.
                if (s[2] == 2)
                {
                    // 3,4,2,1,3 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 1 && s[4] == 3)
                    {
                        // 3,4,2,1,3,1,1,2 sums to 17 and returns 825.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 825;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 827;
                        }
                    }

                    // 3,4,2,2,3 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 2 && s[4] == 3 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 845;
                    }
                }
            }

            // s[1] of 5 leaves 9 modules after the first two widths.
            if (s[1] == 5)
            {
                // s[6] = s[4] - 1.
                if (s[2] == 1)
                {
                    // The prefix 3,5,1,1 uses 10 modules.
                    if (s[3] == 1)
                    {
                        // 3,5,1,1,2 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 2)
                        {
                            // 3,5,1,1,2,2,1,2 sums to 17 and returns 806.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 804;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 806;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 807;
                            }
                        }

                        // 3,5,1,1,3 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 3 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 809;
                        }
                    }

                    // 3,5,1,2,2 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 2 && s[4] == 2)
                    {
                        // 3,5,1,2,2,2,1,1 sums to 17 and returns 826.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 824;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 826;
                        }
                    }

                    // 3,5,1,3,2 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 3 && s[4] == 2 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 844;
                    }
                }

                // 3,5,2,1,3 uses 14, and s[6] = 3 - 2 = 1 makes 15.
                if (s[2] == 2 && s[3] == 1 && s[4] == 3 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                {
                    return 886;
                }
            }

            // s[1] of 6 leaves 8 modules, and s[2] is always 1 here.
            if (s[1] == 6 && s[2] == 1)
            {
                // 3,6,1,1,2 uses 13, s[6] = 1, leaving 3.
                if (s[3] == 1 && s[4] == 2)
                {
                    // 3,6,1,1,2,1,1,2 sums to 17 and returns 878.
                    switch (s[5])
                    {
                        case 1 when s[6] == 1 && s[7] == 2:
                            return 878;
                        case 2 when s[6] == 1 && s[7] == 1:
                            return 879;
                    }
                }

                // 3,6,1,2,2 uses 14 and s[6] = 1 makes 15.
                if (s[3] == 2 && s[4] == 2 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                {
                    return 885;
                }
            }
        }

        // With s[0] at 4, s[6] must equal s[4] - s[2] + 1 mod 9, and 13 modules remain after the
        // first width.
        if (*s == 4)
        {
            // The prefix 4,1 uses 5 modules, which leaves 12.
            if (s[1] == 1)
            {
                // s[6] = s[4], so an s[4] of 1 to 4 pairs with an s[6] of 1 to 4.
                if (s[2] == 1)
                {
                    // The prefix 4,1,1,1 uses 7 modules.
                    if (s[3] == 1)
                    {
                        // 4,1,1,1,1 uses 8, s[6] = 1, leaving 8: 2+6 through 6+2. For example,
                        // 4,1,1,1,1,2,1,6 returns 2.
                        if (s[4] == 1)
                        {
                            // The results here, 2 to 12, are among the smallest the method
                            // returns. An s[5] of 1 would need s[7] of 7, so the cases start at 2.
                            switch (s[5])
                            {
                                case 2 when s[6] == 1 && s[7] == 6:
                                    return 2;
                                case 3 when s[6] == 1 && s[7] == 5:
                                    return 5;
                                case 4 when s[6] == 1 && s[7] == 4:
                                    return 8;
                                case 5 when s[6] == 1 && s[7] == 3:
                                    return 10;
                                case 6 when s[6] == 1 && s[7] == 2:
                                    return 12;
                            }
                        }

                        // 9 used, s[6] = 2, leaving 6.
                        if (s[4] == 2)
                        {
                            // 4,1,1,1,2,3,2,3 gives 4 - 1 + 2 - 2 = 3, sums to 17 and returns 20.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 5:
                                    return 13;
                                case 2 when s[6] == 2 && s[7] == 4:
                                    return 17;
                                case 3 when s[6] == 2 && s[7] == 3:
                                    return 20;
                                case 4 when s[6] == 2 && s[7] == 2:
                                    return 23;
                                case 5 when s[6] == 2 && s[7] == 1:
                                    return 25;
                            }
                        }

                        // 10 used, s[6] = 3, leaving 4.
                        if (s[4] == 3)
                        {
                            // 4,1,1,1,3,2,3,2 sums to 17 and returns 32.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 3:
                                    return 28;
                                case 2 when s[6] == 3 && s[7] == 2:
                                    return 32;
                                case 3 when s[6] == 3 && s[7] == 1:
                                    return 35;
                            }
                        }

                        // 4,1,1,1,4 uses 11 and s[6] = 4 makes 15.
                        if (s[4] == 4 && s[5] == 1 && s[6] == 4 && s[7] == 1)
                        {
                            return 43;
                        }
                    }

                    // The prefix 4,1,1,2 uses 8 modules.
                    if (s[3] == 2)
                    {
                        // 4,1,1,2,1 uses 9, s[6] = 1, leaving 7.
                        if (s[4] == 1)
                        {
                            // All six pairs that sum to 7 appear. 4,1,1,2,1,3,1,4 sums to 17 and
                            // returns 72.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 6:
                                    return 66;
                                case 2 when s[6] == 1 && s[7] == 5:
                                    return 69;
                                case 3 when s[6] == 1 && s[7] == 4:
                                    return 72;
                                case 4 when s[6] == 1 && s[7] == 3:
                                    return 74;
                                case 5 when s[6] == 1 && s[7] == 2:
                                    return 76;
                                case 6 when s[6] == 1 && s[7] == 1:
                                    return 77;
                            }
                        }

                        // 10 used, s[6] = 2, leaving 5.
                        if (s[4] == 2)
                        {
                            // 4,1,1,2,2,4,2,1 sums to 17 and returns 87.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 4:
                                    return 79;
                                case 2 when s[6] == 2 && s[7] == 3:
                                    return 82;
                                case 3 when s[6] == 2 && s[7] == 2:
                                    return 85;
                                case 4 when s[6] == 2 && s[7] == 1:
                                    return 87;
                            }
                        }

                        // 11 used, s[6] = 3, leaving 3.
                        if (s[4] == 3)
                        {
                            // 4,1,1,2,3,2,3,1 sums to 17 and returns 95.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 2:
                                    return 92;
                                case 2 when s[6] == 3 && s[7] == 1:
                                    return 95;
                            }
                        }
                    }

                    // The prefix 4,1,1,3 uses 9 modules.
                    if (s[3] == 3)
                    {
                        // 4,1,1,3,1 uses 10, s[6] = 1, leaving 6.
                        if (s[4] == 1)
                        {
                            // 4,1,1,3,1,3,1,3 sums to 17 and returns 126.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 5:
                                    return 121;
                                case 2 when s[6] == 1 && s[7] == 4:
                                    return 124;
                                case 3 when s[6] == 1 && s[7] == 3:
                                    return 126;
                                case 4 when s[6] == 1 && s[7] == 2:
                                    return 128;
                                case 5 when s[6] == 1 && s[7] == 1:
                                    return 129;
                            }
                        }

                        // 11 used, s[6] = 2, leaving 4.
                        if (s[4] == 2)
                        {
                            // 4,1,1,3,2,1,2,3 sums to 17 and returns 131.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 131;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 134;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 136;
                            }
                        }

                        // 4,1,1,3,3 uses 12 and s[6] = 3 makes 15.
                        if (s[4] == 3 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            return 141;
                        }
                    }

                    // The prefix 4,1,1,4 uses 10 modules.
                    if (s[3] == 4)
                    {
                        // 4,1,1,4,1 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 1)
                        {
                            // 4,1,1,4,1,2,1,3 sums to 17 and returns 164.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 162;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 164;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 166;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 167;
                            }
                        }

                        // 12 used, s[6] = 2, leaving 3.
                        if (s[4] == 2)
                        {
                            // 4,1,1,4,2,2,2,1 sums to 17 and returns 171.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 169;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 171;
                            }
                        }
                    }

                    // The prefix 4,1,1,5 uses 11 modules.
                    if (s[3] == 5)
                    {
                        // 4,1,1,5,1 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 1)
                        {
                            // 4,1,1,5,1,1,1,3 sums to 17 and returns 188.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 188;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 190;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 191;
                            }
                        }

                        // 4,1,1,5,2 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 193;
                        }
                    }

                    // 4,1,1,6,1 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 6 && s[4] == 1)
                    {
                        // 4,1,1,6,1,2,1,1 sums to 17 and returns 205.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 204;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 205;
                        }
                    }
                }

                // s[6] = s[4] - 1: an s[4] of 2 gives 1, and an s[4] of 3 gives 2.
                if (s[2] == 2)
                {
                    // The prefix 4,1,2,1 uses 8 modules.
                    if (s[3] == 1)
                    {
                        // 4,1,2,1,2 uses 10, s[6] = 1, leaving 6.
                        if (s[4] == 2)
                        {
                            // 4,1,2,1,2,4,1,2 gives 4 - 2 + 2 - 1 = 3, sums to 17 and returns 287.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 5:
                                    return 279;
                                case 2 when s[6] == 1 && s[7] == 4:
                                    return 282;
                                case 3 when s[6] == 1 && s[7] == 3:
                                    return 285;
                                case 4 when s[6] == 1 && s[7] == 2:
                                    return 287;
                                case 5 when s[6] == 1 && s[7] == 1:
                                    return 289;
                            }
                        }

                        // 11 used plus s[6] = 2 leave 4, matched here only as 2+2.
                        if (s[4] == 3 && s[5] == 2 && s[6] == 2 && s[7] == 2)
                        {
                            return 297;
                        }
                    }

                    // The prefix 4,1,2,2 uses 9 modules.
                    if (s[3] == 2)
                    {
                        // 4,1,2,2,2 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 2)
                        {
                            // 4,1,2,2,2,2,1,3 sums to 17 and returns 353.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 350;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 353;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 355;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 357;
                            }
                        }

                        // 12 used plus s[6] = 2 leave 3, matched here only as 2+1.
                        if (s[4] == 3 && s[5] == 2 && s[6] == 2 && s[7] == 1)
                        {
                            return 364;
                        }
                    }

                    // 4,1,2,3,2 uses 12, s[6] = 1, leaving 4.
                    if (s[3] == 3 && s[4] == 2)
                    {
                        // 4,1,2,3,2,3,1,1 sums to 17 and returns 404.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 3:
                                return 400;
                            case 2 when s[6] == 1 && s[7] == 2:
                                return 402;
                            case 3 when s[6] == 1 && s[7] == 1:
                                return 404;
                        }
                    }

                    // 4,1,2,4,2 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 4 && s[4] == 2)
                    {
                        // 4,1,2,4,2,1,1,2 sums to 17 and returns 432.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 432;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 434;
                        }
                    }

                    // 4,1,2,5,2 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 5 && s[4] == 2 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 449;
                    }
                }

                // s[6] = s[4] - 2, so an s[4] of 3 gives 1.
                if (s[2] == 3)
                {
                    // 4,1,3,1,3 uses 12, s[6] = 1, leaving 4.
                    if (s[3] == 1 && s[4] == 3)
                    {
                        // 4,1,3,1,3,1,1,3 gives 4 - 3 + 3 - 1 = 3, sums to 17 and returns 572.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 3:
                                return 572;
                            case 2 when s[6] == 1 && s[7] == 2:
                                return 575;
                            case 3 when s[6] == 1 && s[7] == 1:
                                return 577;
                        }
                    }

                    // 4,1,3,2,3 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 2 && s[4] == 3)
                    {
                        // 4,1,3,2,3,2,1,1 sums to 17 and returns 627.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 625;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 627;
                        }
                    }

                    // 4,1,3,3,3 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 3 && s[4] == 3 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 653;
                    }
                }

                // 4,1,4,1,4 uses 14, and s[6] = 4 - 4 + 1 = 1 leaves 2.
                if (s[2] == 4 && s[3] == 1 && s[4] == 4 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                {
                    return 780;
                }
            }

            // s[1] of 2 leaves 11 modules after the first two widths.
            if (s[1] == 2)
            {
                // s[6] = s[4], as under 4,1.
                if (s[2] == 1)
                {
                    // The prefix 4,2,1,1 uses 8 modules.
                    if (s[3] == 1)
                    {
                        // 4,2,1,1,1 uses 9, s[6] = 1, leaving 7.
                        if (s[4] == 1)
                        {
                            // 4,2,1,1,1,5,1,2 sums to 17 and returns 220.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 6:
                                    return 210;
                                case 2 when s[6] == 1 && s[7] == 5:
                                    return 213;
                                case 3 when s[6] == 1 && s[7] == 4:
                                    return 216;
                                case 4 when s[6] == 1 && s[7] == 3:
                                    return 218;
                                case 5 when s[6] == 1 && s[7] == 2:
                                    return 220;
                                case 6 when s[6] == 1 && s[7] == 1:
                                    return 221;
                            }
                        }

                        // 10 used, s[6] = 2, leaving 5.
                        if (s[4] == 2)
                        {
                            // 4,2,1,1,2,3,2,2 sums to 17 and returns 229.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 4:
                                    return 223;
                                case 2 when s[6] == 2 && s[7] == 3:
                                    return 226;
                                case 3 when s[6] == 2 && s[7] == 2:
                                    return 229;
                                case 4 when s[6] == 2 && s[7] == 1:
                                    return 231;
                            }
                        }

                        // 11 used, s[6] = 3, leaving 3.
                        if (s[4] == 3)
                        {
                            // 4,2,1,1,3,1,3,2 sums to 17 and returns 236.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 2:
                                    return 236;
                                case 2 when s[6] == 3 && s[7] == 1:
                                    return 239;
                            }
                        }
                    }

                    // The prefix 4,2,1,2 uses 9 modules.
                    if (s[3] == 2)
                    {
                        // 4,2,1,2,1 uses 10, s[6] = 1, leaving 6.
                        if (s[4] == 1)
                        {
                            // There is no case for s[5] of 3. 4,2,1,2,1,4,1,2 sums to 17 and
                            // returns 286.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 5:
                                    return 276;
                                case 2 when s[6] == 1 && s[7] == 4:
                                    return 280;
                                case 4 when s[6] == 1 && s[7] == 2:
                                    return 286;
                                case 5 when s[6] == 1 && s[7] == 1:
                                    return 288;
                            }
                        }

                        // 11 used, s[6] = 2, leaving 4.
                        if (s[4] == 2)
                        {
                            // 4,2,1,2,2,2,2,2 sums to 17 and returns 295.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 291;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 295;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 298;
                            }
                        }

                        // 4,2,1,2,3 uses 12 and s[6] = 3 makes 15.
                        if (s[4] == 3 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            return 306;
                        }
                    }

                    // The prefix 4,2,1,3 uses 10 modules.
                    if (s[3] == 3)
                    {
                        // 4,2,1,3,1 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 1)
                        {
                            // Cases cover s[5] of 1, 2 and 4. 4,2,1,3,1,2,1,3 sums to 17 and
                            // returns 351.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 348;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 351;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 356;
                            }
                        }

                        // 12 used, s[6] = 2, leaving 3.
                        if (s[4] == 2)
                        {
                            // 4,2,1,3,2,2,2,1 sums to 17 and returns 362.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 359;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 362;
                            }
                        }
                    }

                    // The prefix 4,2,1,4 uses 11 modules.
                    if (s[3] == 4)
                    {
                        // 4,2,1,4,1 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 1)
                        {
                            // Cases cover only s[5] of 1 and 3. 4,2,1,4,1,3,1,1 sums to 17 and
                            // returns 403.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 398;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 403;
                            }
                        }

                        // 4,2,1,4,2 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 406;
                        }
                    }

                    // 4,2,1,5,1 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 5 && s[4] == 1)
                    {
                        // 4,2,1,5,1,1,1,2 sums to 17 and returns 431.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 431;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 433;
                        }
                    }

                    // 4,2,1,6,1 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 6 && s[4] == 1 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 448;
                    }
                }

                // s[6] = s[4] - 1.
                if (s[2] == 2)
                {
                    // The prefix 4,2,2,1 uses 9 modules.
                    if (s[3] == 1)
                    {
                        // 4,2,2,1,2 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 2)
                        {
                            // 4,2,2,1,2,3,1,2 sums to 17 and returns 511.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 506;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 509;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 511;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 513;
                            }
                        }

                        // 4,2,2,1,3 uses 12 and s[6] = 2 makes 14, which leaves 3. Only the 2+1
                        // split is matched.
                        if (s[4] == 3 && s[5] == 2 && s[6] == 2 && s[7] == 1)
                        {
                            return 520;
                        }
                    }

                    // 4,2,2,2,2 uses 12, s[6] = 1, leaving 4.
                    if (s[3] == 2 && s[4] == 2)
                    {
                        // Cases cover s[5] of 1 and 3. 4,2,2,2,2,3,1,1 sums to 17 and returns 576.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 3:
                                return 570;
                            case 3 when s[6] == 1 && s[7] == 1:
                                return 576;
                        }
                    }

                    // 4,2,2,3,2 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 3 && s[4] == 2)
                    {
                        // 4,2,2,3,2,2,1,1 sums to 17 and returns 626.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 623;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 626;
                        }
                    }

                    // 4,2,2,4,2 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 4 && s[4] == 2 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 652;
                    }
                }

                // s[6] = s[4] - 2, so the tested s[4] of 3 gives 1.
                if (s[2] == 3)
                {
                    // 4,2,3,1,3 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 1 && s[4] == 3)
                    {
                        // 4,2,3,1,3,1,1,2 sums to 17 and returns 741.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 741;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 743;
                        }
                    }

                    // 4,2,3,2,3 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 2 && s[4] == 3 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 779;
                    }
                }
            }

            // s[1] of 3 leaves 10 modules after the first two widths.
            if (s[1] == 3)
            {
                // s[6] = s[4].
                if (s[2] == 1)
                {
                    // The prefix 4,3,1,1 uses 9 modules.
                    if (s[3] == 1)
                    {
                        // 4,3,1,1,1 uses 10, s[6] = 1, leaving 6.
                        if (s[4] == 1)
                        {
                            // 4,3,1,1,1,3,1,3 sums to 17 and returns 459.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 5:
                                    return 454;
                                case 2 when s[6] == 1 && s[7] == 4:
                                    return 457;
                                case 3 when s[6] == 1 && s[7] == 3:
                                    return 459;
                                case 4 when s[6] == 1 && s[7] == 2:
                                    return 461;
                                case 5 when s[6] == 1 && s[7] == 1:
                                    return 462;
                            }
                        }

                        // 11 used, s[6] = 2, leaving 4.
                        if (s[4] == 2)
                        {
                            // 4,3,1,1,2,2,2,2 sums to 17 and returns 467.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 464;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 467;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 469;
                            }
                        }

                        // 4,3,1,1,3 uses 12 and s[6] = 3 makes 15.
                        if (s[4] == 3 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            return 474;
                        }
                    }

                    // The prefix 4,3,1,2 uses 10 modules.
                    if (s[3] == 2)
                    {
                        // 4,3,1,2,1 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 1)
                        {
                            // There is no case for s[5] of 3. 4,3,1,2,1,1,1,4 sums to 17 and
                            // returns 504.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 504;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 507;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 512;
                            }
                        }

                        // 12 used, s[6] = 2, leaving 3.
                        if (s[4] == 2)
                        {
                            // 4,3,1,2,2,1,2,2 sums to 17 and returns 515.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 515;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 518;
                            }
                        }
                    }

                    // The prefix 4,3,1,3 uses 11 modules.
                    if (s[3] == 3)
                    {
                        // 4,3,1,3,1 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 1)
                        {
                            // 4,3,1,3,1,2,1,2 sums to 17 and returns 571.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 568;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 571;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 574;
                            }
                        }

                        // 4,3,1,3,2 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 579;
                        }
                    }

                    // 4,3,1,4,1 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 4 && s[4] == 1)
                    {
                        // 4,3,1,4,1,1,1,2 sums to 17 and returns 622.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 622;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 624;
                        }
                    }

                    // 4,3,1,5,1 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 5 && s[4] == 1 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 651;
                    }
                }

                // s[6] = s[4] - 1, so the tested s[4] of 2 gives 1.
                if (s[2] == 2)
                {
                    // 4,3,2,1,2 uses 12, s[6] = 1, leaving 4.
                    if (s[3] == 1 && s[4] == 2)
                    {
                        // 4,3,2,1,2,2,1,2 sums to 17 and returns 700.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 3:
                                return 698;
                            case 2 when s[6] == 1 && s[7] == 2:
                                return 700;
                            case 3 when s[6] == 1 && s[7] == 1:
                                return 702;
                        }
                    }

                    // 4,3,2,2,2 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 2 && s[4] == 2)
                    {
                        // 4,3,2,2,2,1,1,2 sums to 17 and returns 739.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 739;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 742;
                        }
                    }

                    // 4,3,2,3,2 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 3 && s[4] == 2 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 778;
                    }
                }

                // 4,3,3,1,3 uses 14, and s[6] = 3 - 3 + 1 = 1 makes 15.
                if (s[2] == 3 && s[3] == 1 && s[4] == 3 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                {
                    return 843;
                }
            }

            // s[1] of 4 leaves 9 modules after the first two widths.
            if (s[1] == 4)
            {
                // s[6] = s[4].
                if (s[2] == 1)
                {
                    // The prefix 4,4,1,1 uses 10 modules.
                    if (s[3] == 1)
                    {
                        // 4,4,1,1,1 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 1)
                        {
                            // 4,4,1,1,1,2,1,3 sums to 17 and returns 666.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 664;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 666;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 668;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 669;
                            }
                        }

                        // 12 used, s[6] = 2, leaving 3.
                        if (s[4] == 2)
                        {
                            // 4,4,1,1,2,1,2,2 sums to 17 and returns 671.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 2:
                                    return 671;
                                case 2 when s[6] == 2 && s[7] == 1:
                                    return 673;
                            }
                        }
                    }

                    // The prefix 4,4,1,2 uses 11 modules.
                    if (s[3] == 2)
                    {
                        // 4,4,1,2,1 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 1)
                        {
                            // 4,4,1,2,1,3,1,1 sums to 17 and returns 701.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 696;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 699;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 701;
                            }
                        }

                        // 4,4,1,2,2 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 704;
                        }
                    }

                    // 4,4,1,3,1 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 3 && s[4] == 1)
                    {
                        // 4,4,1,3,1,2,1,1 sums to 17 and returns 740.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 738;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 740;
                        }
                    }

                    // 4,4,1,4,1 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 4 && s[4] == 1 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 777;
                    }
                }

                // s[6] = s[4] - 1.
                if (s[2] == 2)
                {
                    // 4,4,2,1,2 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 1 && s[4] == 2)
                    {
                        // 4,4,2,1,2,1,1,2 sums to 17 and returns 821.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 821;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 823;
                        }
                    }

                    // 4,4,2,2,2 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 2 && s[4] == 2 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 842;
                    }
                }
            }

            // s[1] of 5 leaves 8 modules after the first two widths.
            if (s[1] == 5)
            {
                // s[6] = s[4].
                if (s[2] == 1)
                {
                    // The prefix 4,5,1,1 uses 11 modules.
                    if (s[3] == 1)
                    {
                        // 4,5,1,1,1 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 1)
                        {
                            // The results run 801, 802, 803 as s[5] goes from 1 to 3.
                            // 4,5,1,1,1,2,1,2 sums to 17 and returns 802.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 801;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 802;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 803;
                            }
                        }

                        // 4,5,1,1,2 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 805;
                        }
                    }

                    // 4,5,1,2,1 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 2 && s[4] == 1)
                    {
                        // 4,5,1,2,1,1,1,2 sums to 17 and returns 820.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 820;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 822;
                        }
                    }

                    // 4,5,1,3,1 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 3 && s[4] == 1 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 841;
                    }
                }

                // 4,5,2,1,2 uses 14, and s[6] = 2 - 2 + 1 = 1 makes 15.
                if (s[2] == 2 && s[3] == 1 && s[4] == 2 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                {
                    return 884;
                }
            }
        }

        // With s[0] at 5, s[6] must equal s[4] - s[2] + 2 mod 9, and 12 modules remain after the
        // first width.
        if (*s == 5)
        {
            // The prefix 5,1 uses 6 modules, which leaves 11.
            if (s[1] == 1)
            {
                // s[6] = s[4] + 1, so s[6] is never 1 in this block.
                if (s[2] == 1)
                {
                    // The prefix 5,1,1,1 uses 8 modules.
                    if (s[3] == 1)
                    {
                        // 5,1,1,1,1 uses 9, s[6] = 2, leaving 6: 1+5 through 5+1. For example,
                        // 5,1,1,1,1,1,2,5 returns 0.
                        if (s[4] == 1)
                        {
                            // 5 - 1 + 1 - 2 = 3 holds for every case here. s[5] from 1 to 5 pairs
                            // with s[7] from 5 down to 1.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 5:
                                    return 0;
                                case 2 when s[6] == 2 && s[7] == 4:
                                    return 3;
                                case 3 when s[6] == 2 && s[7] == 3:
                                    return 6;
                                case 4 when s[6] == 2 && s[7] == 2:
                                    return 9;
                                case 5 when s[6] == 2 && s[7] == 1:
                                    return 11;
                            }
                        }

                        // 10 used, s[6] = 3, leaving 4.
                        if (s[4] == 2)
                        {
                            // 5,1,1,1,2,2,3,2 sums to 17 and returns 18.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 3:
                                    return 14;
                                case 2 when s[6] == 3 && s[7] == 2:
                                    return 18;
                                case 3 when s[6] == 3 && s[7] == 1:
                                    return 21;
                            }
                        }

                        // 5,1,1,1,3 uses 11 and s[6] = 4 makes 15.
                        if (s[4] == 3 && s[5] == 1 && s[6] == 4 && s[7] == 1)
                        {
                            return 29;
                        }
                    }

                    // The prefix 5,1,1,2 uses 9 modules.
                    if (s[3] == 2)
                    {
                        // 5,1,1,2,1 uses 10, s[6] = 2, leaving 5.
                        if (s[4] == 1)
                        {
                            // 5,1,1,2,1,3,2,2 sums to 17 and returns 73.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 4:
                                    return 67;
                                case 2 when s[6] == 2 && s[7] == 3:
                                    return 70;
                                case 3 when s[6] == 2 && s[7] == 2:
                                    return 73;
                                case 4 when s[6] == 2 && s[7] == 1:
                                    return 75;
                            }
                        }

                        // 11 used, s[6] = 3, leaving 3.
                        if (s[4] == 2)
                        {
                            // 5,1,1,2,2,2,3,1 sums to 17 and returns 83.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 2:
                                    return 80;
                                case 2 when s[6] == 3 && s[7] == 1:
                                    return 83;
                            }
                        }
                    }

                    // The prefix 5,1,1,3 uses 10 modules.
                    if (s[3] == 3)
                    {
                        // 5,1,1,3,1 uses 11, s[6] = 2, leaving 4.
                        if (s[4] == 1)
                        {
                            // 5,1,1,3,1,2,2,2 sums to 17 and returns 125.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 122;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 125;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 127;
                            }
                        }

                        // 5,1,1,3,2 uses 12 and s[6] = 3 makes 15.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            return 132;
                        }
                    }

                    // 5,1,1,4,1 uses 12, s[6] = 2, leaving 3.
                    if (s[3] == 4 && s[4] == 1)
                    {
                        // 5,1,1,4,1,1,2,2 sums to 17 and returns 163.
                        switch (s[5])
                        {
                            case 1 when s[6] == 2 && s[7] == 2:
                                return 163;
                            case 2 when s[6] == 2 && s[7] == 1:
                                return 165;
                        }
                    }

                    // 5,1,1,5,1 uses 13 and s[6] = 2 makes 15.
                    if (s[3] == 5 && s[4] == 1 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                    {
                        return 189;
                    }
                }

                // s[6] = s[4]: an s[4] of 1 gives 1, and an s[4] of 2 gives 2.
                if (s[2] == 2)
                {
                    // The prefix 5,1,2,1 uses 9 modules.
                    if (s[3] == 1)
                    {
                        // 5,1,2,1,1 uses 10, s[6] = 1, leaving 6.
                        if (s[4] == 1)
                        {
                            // 5,1,2,1,1,3,1,3 gives 5 - 2 + 1 - 1 = 3, sums to 17 and returns 271.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 5:
                                    return 265;
                                case 2 when s[6] == 1 && s[7] == 4:
                                    return 268;
                                case 3 when s[6] == 1 && s[7] == 3:
                                    return 271;
                                case 4 when s[6] == 1 && s[7] == 2:
                                    return 274;
                                case 5 when s[6] == 1 && s[7] == 1:
                                    return 275;
                            }
                        }

                        // 11 used plus s[6] = 2 leave 4, matched here only as 2+2.
                        if (s[4] == 2 && s[5] == 2 && s[6] == 2 && s[7] == 2)
                        {
                            return 283;
                        }
                    }

                    // The prefix 5,1,2,2 uses 10 modules.
                    if (s[3] == 2)
                    {
                        // 5,1,2,2,1 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 1)
                        {
                            // 5,1,2,2,1,2,1,3 sums to 17 and returns 342.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 339;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 342;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 345;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 347;
                            }
                        }

                        // 12 used plus s[6] = 2 leave 3, matched here only as 2+1.
                        if (s[4] == 2 && s[5] == 2 && s[6] == 2 && s[7] == 1)
                        {
                            return 354;
                        }
                    }

                    // The prefix 5,1,2,3 uses 11 modules.
                    if (s[3] == 3)
                    {
                        // 5,1,2,3,1 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 1)
                        {
                            // 5,1,2,3,1,3,1,1 sums to 17 and returns 397.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 392;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 395;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 397;
                            }
                        }

                        // 5,1,2,3,2 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 401;
                        }
                    }

                    // 5,1,2,4,1 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 4 && s[4] == 1)
                    {
                        // 5,1,2,4,1,1,1,2 sums to 17 and returns 428.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 428;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 430;
                        }
                    }

                    // 5,1,2,5,1 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 5 && s[4] == 1 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 447;
                    }
                }

                // s[6] = s[4] - 1: an s[4] of 2 gives 1, and an s[4] of 3 gives 2.
                if (s[2] == 3)
                {
                    // The prefix 5,1,3,1 uses 10 modules.
                    if (s[3] == 1)
                    {
                        // 5,1,3,1,2 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 2)
                        {
                            // 5,1,3,1,2,2,1,2 sums to 17 and returns 564.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 560;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 564;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 567;
                            }
                        }

                        // 5,1,3,1,3 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 3 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 573;
                        }
                    }

                    // 5,1,3,2,2 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 2 && s[4] == 2)
                    {
                        // 5,1,3,2,2,1,1,2 sums to 17 and returns 618.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 618;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 621;
                        }
                    }

                    // 5,1,3,3,2 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 3 && s[4] == 2 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 650;
                    }
                }

                // 5,1,4,1,3 uses 14, and s[6] = 3 - 4 + 2 = 1 leaves 2.
                if (s[2] == 4 && s[3] == 1 && s[4] == 3 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                {
                    return 776;
                }
            }

            // s[1] of 2 leaves 10 modules after the first two widths.
            if (s[1] == 2)
            {
                // s[6] = s[4] + 1, as under 5,1.
                if (s[2] == 1)
                {
                    // The prefix 5,2,1,1 uses 9 modules.
                    if (s[3] == 1)
                    {
                        // 5,2,1,1,1 uses 10, s[6] = 2, leaving 5.
                        if (s[4] == 1)
                        {
                            // 5,2,1,1,1,2,2,3 sums to 17 and returns 214.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 4:
                                    return 211;
                                case 2 when s[6] == 2 && s[7] == 3:
                                    return 214;
                                case 3 when s[6] == 2 && s[7] == 2:
                                    return 217;
                                case 4 when s[6] == 2 && s[7] == 1:
                                    return 219;
                            }
                        }

                        // 11 used, s[6] = 3, leaving 3.
                        if (s[4] == 2)
                        {
                            // 5,2,1,1,2,1,3,2 sums to 17 and returns 224.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 2:
                                    return 224;
                                case 2 when s[6] == 3 && s[7] == 1:
                                    return 227;
                            }
                        }
                    }

                    // The prefix 5,2,1,2 uses 10 modules.
                    if (s[3] == 2)
                    {
                        // 5,2,1,2,1 uses 11, s[6] = 2, leaving 4.
                        if (s[4] == 1)
                        {
                            // Cases cover only s[5] of 1 and 3. 5,2,1,2,1,3,2,1 sums to 17 and
                            // returns 284.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 277;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 284;
                            }
                        }

                        // 5,2,1,2,2 uses 12 and s[6] = 3 makes 15.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            return 292;
                        }
                    }

                    // 5,2,1,3,1 uses 12, s[6] = 2, leaving 3.
                    if (s[3] == 3 && s[4] == 1)
                    {
                        // 5,2,1,3,1,2,2,1 sums to 17 and returns 352.
                        switch (s[5])
                        {
                            case 1 when s[6] == 2 && s[7] == 2:
                                return 349;
                            case 2 when s[6] == 2 && s[7] == 1:
                                return 352;
                        }
                    }

                    // 5,2,1,4,1 uses 13 and s[6] = 2 makes 15.
                    if (s[3] == 4 && s[4] == 1 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                    {
                        return 399;
                    }
                }

                // s[6] = s[4].
                if (s[2] == 2)
                {
                    // The prefix 5,2,2,1 uses 10 modules.
                    if (s[3] == 1)
                    {
                        // 5,2,2,1,1 uses 11, s[6] = 1, leaving 5.
                        if (s[4] == 1)
                        {
                            // 5,2,2,1,1,3,1,2 sums to 17 and returns 501.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 4:
                                    return 495;
                                case 2 when s[6] == 1 && s[7] == 3:
                                    return 498;
                                case 3 when s[6] == 1 && s[7] == 2:
                                    return 501;
                                case 4 when s[6] == 1 && s[7] == 1:
                                    return 503;
                            }
                        }

                        // 5,2,2,1,2 uses 12 and s[6] = 2 makes 14, which leaves 3. Only the 2+1
                        // split is matched.
                        if (s[4] == 2 && s[5] == 2 && s[6] == 2 && s[7] == 1)
                        {
                            return 510;
                        }
                    }

                    // 5,2,2,2,1 uses 12, s[6] = 1, leaving 4.
                    if (s[3] == 2 && s[4] == 1)
                    {
                        // Cases cover s[5] of 1 and 3. 5,2,2,2,1,1,1,3 sums to 17 and returns 557.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 3:
                                return 557;
                            case 3 when s[6] == 1 && s[7] == 1:
                                return 565;
                        }
                    }

                    // 5,2,2,3,1 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 3 && s[4] == 1)
                    {
                        // 5,2,2,3,1,2,1,1 sums to 17 and returns 619.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 616;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 619;
                        }
                    }

                    // 5,2,2,4,1 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 4 && s[4] == 1 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 649;
                    }
                }

                // s[6] = s[4] - 1, so the tested s[4] of 2 gives 1.
                if (s[2] == 3)
                {
                    // 5,2,3,1,2 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 1 && s[4] == 2)
                    {
                        // 5,2,3,1,2,2,1,1 sums to 17 and returns 737.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 734;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 737;
                        }
                    }

                    // 5,2,3,2,2 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 2 && s[4] == 2 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 775;
                    }
                }
            }

            // s[1] of 3 leaves 9 modules after the first two widths.
            if (s[1] == 3)
            {
                // s[6] = s[4] + 1.
                if (s[2] == 1)
                {
                    // The prefix 5,3,1,1 uses 10 modules.
                    if (s[3] == 1)
                    {
                        // 5,3,1,1,1 uses 11, s[6] = 2, leaving 4.
                        if (s[4] == 1)
                        {
                            // 5,3,1,1,1,2,2,2 sums to 17 and returns 458.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 455;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 458;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 460;
                            }
                        }

                        // 5,3,1,1,2 uses 12 and s[6] = 3 makes 15.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            return 465;
                        }
                    }

                    // 5,3,1,2,1 uses 12, s[6] = 2, leaving 3.
                    if (s[3] == 2 && s[4] == 1)
                    {
                        // 5,3,1,2,1,1,2,2 sums to 17 and returns 505.
                        switch (s[5])
                        {
                            case 1 when s[6] == 2 && s[7] == 2:
                                return 505;
                            case 2 when s[6] == 2 && s[7] == 1:
                                return 508;
                        }
                    }

                    // 5,3,1,3,1 uses 13 and s[6] = 2 makes 15.
                    if (s[3] == 3 && s[4] == 1 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                    {
                        return 569;
                    }
                }

                // s[6] = s[4].
                if (s[2] == 2)
                {
                    // 5,3,2,1,1 uses 12, s[6] = 1, leaving 4.
                    if (s[3] == 1 && s[4] == 1)
                    {
                        // 5,3,2,1,1,2,1,2 sums to 17 and returns 693.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 3:
                                return 690;
                            case 2 when s[6] == 1 && s[7] == 2:
                                return 693;
                            case 3 when s[6] == 1 && s[7] == 1:
                                return 695;
                        }
                    }

                    // 5,3,2,2,1 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 2 && s[4] == 1)
                    {
                        // 5,3,2,2,1,1,1,2 sums to 17 and returns 732.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 732;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 735;
                        }
                    }

                    // 5,3,2,3,1 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 3 && s[4] == 1 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 774;
                    }
                }

                // 5,3,3,1,2 uses 14, and s[6] = 2 - 3 + 2 = 1 makes 15.
                if (s[2] == 3 && s[3] == 1 && s[4] == 2 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                {
                    return 840;
                }
            }

            // s[1] of 4 leaves 8 modules after the first two widths.
            if (s[1] == 4)
            {
                // s[6] = s[4] + 1.
                if (s[2] == 1)
                {
                    // 5,4,1,1,1 uses 12, s[6] = 2, leaving 3.
                    if (s[3] == 1 && s[4] == 1)
                    {
                        // 5,4,1,1,1,1,2,2 sums to 17 and returns 665.
                        switch (s[5])
                        {
                            case 1 when s[6] == 2 && s[7] == 2:
                                return 665;
                            case 2 when s[6] == 2 && s[7] == 1:
                                return 667;
                        }
                    }

                    // 5,4,1,2,1 uses 13 and s[6] = 2 makes 15.
                    if (s[3] == 2 && s[4] == 1 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                    {
                        return 697;
                    }
                }

                // s[6] = s[4].
                if (s[2] == 2)
                {
                    // 5,4,2,1,1 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 1 && s[4] == 1)
                    {
                        // 5,4,2,1,1,1,1,2 sums to 17 and returns 817.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 817;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 819;
                        }
                    }

                    // 5,4,2,2,1 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 2 && s[4] == 1 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 839;
                    }
                }
            }
        }

        // With s[0] at 6, s[6] must equal s[4] - s[2] + 3 mod 9, and 11 modules remain after the
        // first width.
        if (*s == 6)
        {
            // The prefix 6,1 uses 7 modules, which leaves 10.
            if (s[1] == 1)
            {
                // s[6] = s[4] + 2.
                if (s[2] == 1)
                {
                    // The prefix 6,1,1,1 uses 9 modules.
                    if (s[3] == 1)
                    {
                        // 6,1,1,1,1 uses 10, s[6] = 3, leaving 4. For example, 6,1,1,1,1,1,3,3
                        // returns 1.
                        if (s[4] == 1)
                        {
                            // Three pairs sum to 4 and all three are listed. Each case gives 6 - 1
                            // + 1 - 3 = 3.
                            switch (s[5])
                            {
                                case 1 when s[6] == 3 && s[7] == 3:
                                    return 1;
                                case 2 when s[6] == 3 && s[7] == 2:
                                    return 4;
                                case 3 when s[6] == 3 && s[7] == 1:
                                    return 7;
                            }
                        }

                        // 6,1,1,1,2 uses 11 and s[6] = 4 makes 15.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 4 && s[7] == 1)
                        {
                            return 15;
                        }
                    }

                    // 6,1,1,2,1 uses 11, s[6] = 3, leaving 3.
                    if (s[3] == 2 && s[4] == 1)
                    {
                        // 6,1,1,2,1,2,3,1 sums to 17 and returns 71.
                        switch (s[5])
                        {
                            case 1 when s[6] == 3 && s[7] == 2:
                                return 68;
                            case 2 when s[6] == 3 && s[7] == 1:
                                return 71;
                        }
                    }

                    // 6,1,1,3,1 uses 12 and s[6] = 3 makes 15.
                    if (s[3] == 3 && s[4] == 1 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                    {
                        return 123;
                    }
                }

                // s[6] = s[4] + 1.
                if (s[2] == 2)
                {
                    // The prefix 6,1,2,1 uses 10 modules.
                    if (s[3] == 1)
                    {
                        // 6,1,2,1,1 uses 11, s[6] = 2, leaving 4.
                        if (s[4] == 1)
                        {
                            // 6,1,2,1,1,2,2,2 gives 6 - 2 + 1 - 2 = 3, sums to 17 and returns 269.
                            switch (s[5])
                            {
                                case 1 when s[6] == 2 && s[7] == 3:
                                    return 266;
                                case 2 when s[6] == 2 && s[7] == 2:
                                    return 269;
                                case 3 when s[6] == 2 && s[7] == 1:
                                    return 272;
                            }
                        }

                        // 6,1,2,1,2 uses 12 and s[6] = 3 makes 15.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                        {
                            return 281;
                        }
                    }

                    // 6,1,2,2,1 uses 12, s[6] = 2, leaving 3.
                    if (s[3] == 2 && s[4] == 1)
                    {
                        // 6,1,2,2,1,1,2,2 sums to 17 and returns 340.
                        switch (s[5])
                        {
                            case 1 when s[6] == 2 && s[7] == 2:
                                return 340;
                            case 2 when s[6] == 2 && s[7] == 1:
                                return 343;
                        }
                    }

                    // 6,1,2,3,1 uses 13 and s[6] = 2 makes 15.
                    if (s[3] == 3 && s[4] == 1 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                    {
                        return 393;
                    }
                }

                // s[6] = s[4].
                if (s[2] == 3)
                {
                    // The prefix 6,1,3,1 uses 11 modules.
                    if (s[3] == 1)
                    {
                        // 6,1,3,1,1 uses 12, s[6] = 1, leaving 4.
                        if (s[4] == 1)
                        {
                            // 6,1,3,1,1,2,1,2 gives 6 - 3 + 1 - 1 = 3, sums to 17 and returns 551.
                            switch (s[5])
                            {
                                case 1 when s[6] == 1 && s[7] == 3:
                                    return 548;
                                case 2 when s[6] == 1 && s[7] == 2:
                                    return 551;
                                case 3 when s[6] == 1 && s[7] == 1:
                                    return 554;
                            }
                        }

                        // 6,1,3,1,2 uses 13 and s[6] = 2 makes 15.
                        if (s[4] == 2 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                        {
                            return 561;
                        }
                    }

                    // 6,1,3,2,1 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 2 && s[4] == 1)
                    {
                        // 6,1,3,2,1,2,1,1 sums to 17 and returns 613.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 610;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 613;
                        }
                    }

                    // 6,1,3,3,1 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 3 && s[4] == 1 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 646;
                    }
                }

                // 6,1,4,1,2 uses 14, and s[6] = 2 - 4 + 3 = 1 leaves 2.
                if (s[2] == 4 && s[3] == 1 && s[4] == 2 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                {
                    return 770;
                }
            }

            // s[1] of 2 leaves 9 modules after the first two widths.
            if (s[1] == 2)
            {
                // s[6] = s[4] + 2, as under 6,1.
                if (s[2] == 1)
                {
                    // 6,2,1,1,1 uses 11, s[6] = 3, leaving 3.
                    if (s[3] == 1 && s[4] == 1)
                    {
                        // 6,2,1,1,1,1,3,2 sums to 17 and returns 212.
                        switch (s[5])
                        {
                            case 1 when s[6] == 3 && s[7] == 2:
                                return 212;
                            case 2 when s[6] == 3 && s[7] == 1:
                                return 215;
                        }
                    }

                    // 6,2,1,2,1 uses 12 and s[6] = 3 makes 15.
                    if (s[3] == 2 && s[4] == 1 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                    {
                        return 278;
                    }
                }

                // s[6] = s[4] + 1.
                if (s[2] == 2)
                {
                    // 6,2,2,1,1 uses 12, s[6] = 2, leaving 3.
                    if (s[3] == 1 && s[4] == 1)
                    {
                        // 6,2,2,1,1,2,2,1 sums to 17 and returns 499.
                        switch (s[5])
                        {
                            case 1 when s[6] == 2 && s[7] == 2:
                                return 496;
                            case 2 when s[6] == 2 && s[7] == 1:
                                return 499;
                        }
                    }

                    // 6,2,2,2,1 uses 13 and s[6] = 2 makes 15.
                    if (s[3] == 2 && s[4] == 1 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                    {
                        return 558;
                    }
                }

                // s[6] = s[4].
                if (s[2] == 3)
                {
                    // 6,2,3,1,1 uses 13, s[6] = 1, leaving 3.
                    if (s[3] == 1 && s[4] == 1)
                    {
                        // 6,2,3,1,1,1,1,2 sums to 17 and returns 726.
                        switch (s[5])
                        {
                            case 1 when s[6] == 1 && s[7] == 2:
                                return 726;
                            case 2 when s[6] == 1 && s[7] == 1:
                                return 729;
                        }
                    }

                    // 6,2,3,2,1 uses 14 and s[6] = 1 makes 15.
                    if (s[3] == 2 && s[4] == 1 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                    {
                        return 768;
                    }
                }
            }

            // s[1] of 3 leaves 8 modules. Each branch fixes every remaining width, with s[6] = 4 -
            // s[2] and s[7] = 1.
            if (s[1] == 3)
            {
                // 6,3,1,1,1 uses 12 and s[6] = 3 makes 15.
                if (s[2] == 1 && s[3] == 1 && s[4] == 1 && s[5] == 1 && s[6] == 3 && s[7] == 1)
                {
                    return 456;
                }

                // 6,3,2,1,1 uses 13 and s[6] = 2 makes 15.
                if (s[2] == 2 && s[3] == 1 && s[4] == 1 && s[5] == 1 && s[6] == 2 && s[7] == 1)
                {
                    return 691;
                }

                // 6,3,3,1,1 uses 14 and s[6] = 1 makes 15.
                if (s[2] == 3 && s[3] == 1 && s[4] == 1 && s[5] == 1 && s[6] == 1 && s[7] == 1)
                {
                    return 836;
                }
            }
        }

        // Reached when s[0] is outside 1 to 6 or no branch matched, including the case where a
        // switch guard failed. Callers must treat -1 as "no codeword" rather than as a value.
        return -1;
    }
}
