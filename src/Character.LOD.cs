/*
 * Decides, on each call, how much of one non-player character to draw. It works from the
 * character's type, sex, dead or ragdoll state, inPool and distCamera. It turns the animator
 * (anim), LR, the skinned mesh, hair, glasses (myMegane), armband and Baloon on or off, and drops
 * skin quality from Bone2 to Bone1 at range. The branches are tested from top to bottom and the
 * first one that matches returns, so their order decides which rule a character gets. For some
 * costumes it also swaps meshes and materials held on main. The tier chosen is stored in useLOD,
 * so those swaps happen only when the tier changes.
 */
using UnityEngine;

namespace Yandere
{
    public partial class Character : MonoBehaviour
    {
        //LODの処理
        // LOD はカメラからの距離にあわせて変化させてます
        void LOD()
        {
            // The character whose no equals playerNo is never touched here, and neither are types
            // 45, 47, 52 and 53.
            if (no == playerNo) return;
            if (type == 45) return;
            if (type == 47) return;
            if (type == 52) return;
            if (type == 53) return;

            // Types 46 and 56 ignore distance. They get the badGirl mesh picked by model (0 gives
            // badGirlMesh, any other value gives badGirlMesh2) and Bone2 on every call.
            if (type == 46 || type == 56)
            {
                if (model == 0)
                    skinRender.sharedMesh = main.badGirlMesh;
                else
                    skinRender.sharedMesh = main.badGirlMesh2;
                if (skinRender) skinRender.quality = SkinQuality.Bone2;
                return;
            }

            // notAiming only gates the tiers that hide a character at 30 units or more. The mid
            // tiers and the dead branches ignore it, so aiming keeps far characters drawn but
            // never raises their detail.
            bool notAiming = true;
            if (Main.chcc[playerNo].isAimWeapon()) notAiming = false;

            // Covers sex 1, type 0, which has four cases: dead, hidden at 30 or more, mid at 15 or
            // more, and near otherwise.
            if (sex == 1 && type == 0)
            {
                // A dead body never animates. && binds tighter than ||, so the test is distCamera
                // >= 30 || (!isRendere && distCamera > 15). At distance 20 it is hidden when
                // isRendere is false and drawn at Bone1 when isRendere is true.
                if (isDead)
                {
                    if (anim && anim.enabled) anim.enabled = false;
                    if (LR && LR.enabled) LR.enabled = false;
                    if (distCamera >= 30f || !isRendere && distCamera > 15f)
                    {
                        // The hiding side turns off any armband whatever isArmBand says. The
                        // showing side turns one on only when isArmBand is set.
                        if (skinRender.enabled) skinRender.enabled = false;
                        if (myMegane && myMegane.enabled) myMegane.enabled = false;
                        if (armBand && armBand.enabled) armBand.enabled = false;
                    }
                    else
                    {
                        if (!skinRender.enabled) skinRender.enabled = true;
                        if (myMegane && !myMegane.enabled) myMegane.enabled = true;
                        if (Baloon && !Baloon.active) Baloon.SetActive(true);
                        if (isArmBand && armBand && !armBand.enabled) armBand.enabled = true;
                        if (skinRender) skinRender.quality = SkinQuality.Bone1;
                    }
                    return;
                }
                // Tier 3 hides every part, including Baloon, and stops animation. Once the player
                // aims, this branch is skipped and the mid or near tier applies instead.
                if (distCamera >= 30f && notAiming)
                {
                    if (Baloon && Baloon.active) Baloon.SetActive(false);
                    if (LR && LR.enabled) LR.enabled = false;
                    if (anim && anim.enabled) anim.enabled = false;
                    if (skinRender.enabled) skinRender.enabled = false;
                    if (myMegane && myMegane.enabled) myMegane.enabled = false;
                    if (armBand && armBand.enabled) armBand.enabled = false;
                    useLOD = 3;
                    return;
                }
                // While inPool is set, this mid tier is skipped, so a character at 20 units in the
                // pool gets the near tier, with LR on and Bone2. Baloon is left in whatever state
                // it had.
                if (distCamera >= 15f && !inPool)
                {
                    if (LR && LR.enabled) LR.enabled = false;
                    if (anim && !anim.enabled) anim.enabled = true;
                    if (!skinRender.enabled) skinRender.enabled = true;
                    if (isArmBand && armBand && !armBand.enabled) armBand.enabled = true;
                    if (myMegane && !myMegane.enabled) myMegane.enabled = true;
                    if (skinRender && skinRender.quality != SkinQuality.Bone2) skinRender.quality = SkinQuality.Bone1;
                    if (skinRender) skinRender.quality = SkinQuality.Bone1;
                    useLOD = 2;
                    return;
                }
                // The near tier is the only place LR is turned back on for this kind of character.
                // Every part is shown at Bone2.
                if (LR && !LR.enabled) LR.enabled = true;
                if (!anim.enabled) anim.enabled = true;
                if (!skinRender.enabled) skinRender.enabled = true;
                if (Baloon && !Baloon.active) Baloon.SetActive(true);
                if (isArmBand && armBand && !armBand.enabled) armBand.enabled = true;
                if (myMegane && !myMegane.enabled) myMegane.enabled = true;
                if (skinRender && skinRender.quality != SkinQuality.Bone2) skinRender.quality = SkinQuality.Bone2;
                if (skinRender) skinRender.quality = SkinQuality.Bone2;
                useLOD = 1;
                return;
            }

            // Covers sex 1, type 51, which has no hide tier while alive, so it stays drawn at any
            // distance. The dead cutoff is 40 rather than 30: at 35 units a dead type 51 stays
            // visible while a dead type 0 is hidden.
            if (sex == 1 && type == 51)
            {
                if (isDead)
                {
                    if (anim && anim.enabled) anim.enabled = false;
                    if (LR && LR.enabled) LR.enabled = false;
                    if (distCamera >= 40f || !isRendere && distCamera > 15f)
                    {
                        if (skinRender.enabled) skinRender.enabled = false;
                        if (myMegane && myMegane.enabled) myMegane.enabled = false;
                        if (armBand && armBand.enabled) armBand.enabled = false;
                    }
                    else
                    {
                        if (!skinRender.enabled) skinRender.enabled = true;
                        if (myMegane && !myMegane.enabled) myMegane.enabled = true;
                        if (Baloon && !Baloon.active) Baloon.SetActive(true);
                        if (isArmBand && armBand && !armBand.enabled) armBand.enabled = true;
                    }
                    return;
                }
                // The mid tier starts at 15 units, as for type 0, and is skipped while inPool is
                // set.
                if (distCamera >= 15f && !inPool)
                {
                    if (LR && LR.enabled) LR.enabled = false;
                    if (anim && !anim.enabled) anim.enabled = true;
                    if (!skinRender.enabled) skinRender.enabled = true;
                    if (isArmBand && armBand && !armBand.enabled) armBand.enabled = true;
                    if (myMegane && !myMegane.enabled) myMegane.enabled = true;
                    if (skinRender) skinRender.quality = SkinQuality.Bone1;
                    useLOD = 2;
                    return;
                }
                // Within 15 units, or in the pool at any distance, it gets full detail, with LR on
                // and Bone2, and useLOD is set to 1.
                if (LR && !LR.enabled) LR.enabled = true;
                if (!anim.enabled) anim.enabled = true;
                if (!skinRender.enabled) skinRender.enabled = true;
                if (Baloon && !Baloon.active) Baloon.SetActive(true);
                if (isArmBand && armBand && !armBand.enabled) armBand.enabled = true;
                if (myMegane && !myMegane.enabled) myMegane.enabled = true;
                if (skinRender) skinRender.quality = SkinQuality.Bone2;
                useLOD = 1;
                return;
            }

            // Every sex-1 type 0 or 51 has already returned, so this catches ragdolls of any type,
            // living or dead, and dead characters of any type except 50. It uses the same 30/15
            // rule as above and also hides or shows both hair renderers.
            if (isRagDoll || type != 50 && isDead)
            {
                if (LR && LR.enabled) LR.enabled = false;
                if (anim && anim.enabled) anim.enabled = false;
                if (distCamera >= 30f || !isRendere && distCamera > 15f)
                {
                    if (skinRender.enabled) skinRender.enabled = false;
                    if (myHair && myHair.enabled) myHair.enabled = false;
                    if (myHair2 && myHair2.enabled) myHair2.enabled = false;
                    if (myMegane && myMegane.enabled) myMegane.enabled = false;
                }
                else
                {
                    if (!skinRender.enabled) skinRender.enabled = true;
                    if (myHair && !myHair.enabled) myHair.enabled = true;
                    if (myHair2 && !myHair2.enabled) myHair2.enabled = true;
                    if (myMegane && !myMegane.enabled) myMegane.enabled = true;
                    if (Baloon && !Baloon.active) Baloon.SetActive(true);
                }
                return;
            }

            // A living type 50 only has its animator and mesh forced on. It is never hidden or
            // lowered in quality, however far away it is.
            if (type == 50 && !isDead)
            {
                if (anim && !anim.enabled) anim.enabled = true;
                if (skinRender != null && !skinRender.enabled) skinRender.enabled = true;
                return;
            }

            // A dead type 50 that is not a ragdoll reaches this branch, because ragdolls were
            // caught above. Animation stops and only the mesh follows the 30/15 visibility rule.
            if (type == 50 && isDead)
            {
                if (anim && anim.enabled) anim.enabled = false;
                if (distCamera >= 30f || !isRendere && distCamera > 15f)
                {
                    if (skinRender != null && skinRender.enabled) skinRender.enabled = false;
                }
                else if (skinRender != null && !skinRender.enabled)
                {
                    skinRender.enabled = true;
                }
                return;
            }

            // Covers isTeacher types and types 40 and 41, but only when at least one hair renderer
            // exists. Otherwise they fall through to the checks below, and a character that
            // matches none of the branches is left unchanged.
            if (isTeacher(type) || type == 40 || type == 41)
            {
                if (myHair || myHair2)
                {
                    if (!isDead)
                    {
                        // At 30 units or more, unless the player is aiming, everything is hidden
                        // and quality is set to Bone1. The mid tier starts at 10 units here, not
                        // 15, and ignores inPool.
                        if (distCamera >= 30f && notAiming)
                        {
                            if (LR && LR.enabled) LR.enabled = false;
                            if (anim && anim.enabled) anim.enabled = false;
                            if (skinRender.enabled) skinRender.enabled = false;
                            if (Baloon && Baloon.active) Baloon.SetActive(false);
                            if (myHair && myHair.enabled) myHair.enabled = false;
                            if (myHair2 && myHair2.enabled) myHair2.enabled = false;
                            if (myMegane && myMegane.enabled) myMegane.enabled = false;
                            if (skinRender && skinRender.quality != SkinQuality.Bone1) skinRender.quality = SkinQuality.Bone1;
                            useLOD = 3;
                        }
                        else if (distCamera >= 10f)
                        {
                            if (LR && LR.enabled) LR.enabled = false;
                            if (!anim.enabled) anim.enabled = true;
                            if (!skinRender.enabled) skinRender.enabled = true;
                            if (myHair && !myHair.enabled) myHair.enabled = true;
                            if (myHair2 && !myHair2.enabled) myHair2.enabled = true;
                            if (myMegane && !myMegane.enabled) myMegane.enabled = true;
                            if (skinRender && skinRender.quality != SkinQuality.Bone1) skinRender.quality = SkinQuality.Bone1;
                        }
                        else
                        {
                            // Under 10 units everything is shown, including LR and Baloon, at
                            // Bone2.
                            if (LR && !isDead && !LR.enabled) LR.enabled = true;
                            if (!anim.enabled) anim.enabled = true;
                            if (!skinRender.enabled) skinRender.enabled = true;
                            if (myHair && !myHair.enabled) myHair.enabled = true;
                            if (myHair2 && !myHair2.enabled) myHair2.enabled = true;
                            if (myMegane && !myMegane.enabled) myMegane.enabled = true;
                            if (Baloon && !Baloon.active) Baloon.SetActive(true);
                            if (skinRender && skinRender.quality != SkinQuality.Bone2) skinRender.quality = SkinQuality.Bone2;
                        }
                        return;
                    }
                }
            }

            // Covers sex 0, type 51, alive, with hair. Like the sex-1 case it has no hide tier,
            // but it switches to the mid tier at 10 units.
            if (myHair || myHair2)
            {
                if (type == 51 && !isDead && sex == 0)
                {
                    // The mid tier swaps in a lighter mesh. cosNo 0 gets LODMESH, and cosNo 1,
                    // 8–10 or 13 and above get LODMESH_L. Other costumes keep their mesh and only
                    // drop to Bone1.
                    if (distCamera >= 10f && !inPool)
                    {
                        if (LR && LR.enabled) LR.enabled = false;
                        if (myHair && !myHair.enabled) myHair.enabled = true;
                        if (myHair2 && !myHair2.enabled) myHair2.enabled = true;
                        if (myMegane && !myMegane.enabled) myMegane.enabled = true;
                        if (isArmBand && armBand && !armBand.enabled) armBand.enabled = true;
                        if (anim && !anim.enabled) anim.enabled = true;
                        if (!skinRender.enabled) skinRender.enabled = true;
                        // The useLOD != 2 guard means the mesh and material swap runs once, on
                        // entry to the tier, rather than on every call.
                        if (cosNo == 0 && useLOD != 2)
                        {
                            skinRender.sharedMesh = main.LODMESH;
                            // The array is read, its slot 0 is set to LODFaceMat and slot 1 to the
                            // costume material, and it is written back as sharedMaterials. The
                            // renderer needs at least two material slots, or the indexing throws.
                            Material[] mats = skinRender.sharedMaterials;
                            mats[0] = main.LODFaceMat;
                            mats[1] = main.costuneMaterials[cosNo];
                            skinRender.sharedMaterials = mats;
                        }
                        else if (cosNo >= 8 && cosNo <= 10 || (cosNo >= 13 || cosNo == 1))
                        {
                            if (useLOD != 2)
                            {
                                skinRender.sharedMesh = main.LODMESH_L;
                                Material[] mats = skinRender.sharedMaterials;
                                mats[0] = main.LODFaceMat;
                                mats[1] = main.costuneMaterials[cosNo];
                                skinRender.sharedMaterials = mats;
                            }
                        }
                        if (skinRender) skinRender.quality = SkinQuality.Bone1;
                        useLOD = 2;
                        return;
                    }
                    // On returning to the near tier (useLOD not 1), main.costumeEyeChange runs and
                    // then the humanoid mesh is put back: index 0 for cosNo 0, and index 1 for 1,
                    // 8–10 or 13–23. The mesh comes from humanoidMeshes2 when model is not 0. For
                    // example, cosNo 9 at 12 units takes LODMESH_L with useLOD 2, and moving to 8
                    // units restores humanoidMeshes[1] with useLOD 1.
                    if (cosNo == 0 && useLOD != 1)
                    {
                        main.costumeEyeChange(no, cosNo, eyeColor, 1);
                        if (model == 0)
                            skinRender.sharedMesh = main.humanoidMeshes[0];
                        else
                            skinRender.sharedMesh = main.humanoidMeshes2[0];
                    }
                    else if (cosNo >= 8 && cosNo <= 10 || (cosNo >= 13 && cosNo <= 23 || cosNo == 1))
                    {
                        if (useLOD != 1)
                        {
                            main.costumeEyeChange(no, cosNo, eyeColor, 1);
                            if (model == 0)
                                skinRender.sharedMesh = main.humanoidMeshes[1];
                            else
                                skinRender.sharedMesh = main.humanoidMeshes2[1];
                        }
                    }
                    // The near tier always ends with every part shown, LR and Baloon included, at
                    // Bone2.
                    if (skinRender) skinRender.quality = SkinQuality.Bone2;
                    if (LR && !LR.enabled) LR.enabled = true;
                    if (!anim.enabled) anim.enabled = true;
                    if (!skinRender.enabled) skinRender.enabled = true;
                    if (myHair && !myHair.enabled) myHair.enabled = true;
                    if (myHair2 && !myHair2.enabled) myHair2.enabled = true;
                    if (myMegane && !myMegane.enabled) myMegane.enabled = true;
                    if (isArmBand && armBand && !armBand.enabled) armBand.enabled = true;
                    if (Baloon && !Baloon.active) Baloon.SetActive(true);
                    useLOD = 1;
                    return;
                }
            }

            // Covers type 0, alive, with hair. Sex-1 type 0 returned earlier, so only other sexes
            // reach here. The tiers are: hidden at 30 or more unless aiming, mid at 10 or more
            // unless inPool, near otherwise.
            if (myHair || myHair2)
            {
                if (type == 0 && !isDead)
                {
                    // Tier 3 hides everything but leaves the mesh as it is. Because useLOD becomes
                    // 3, the next mid or near call sees a change of tier and reapplies its mesh.
                    if (distCamera >= 30f && notAiming)
                    {
                        if (LR && LR.enabled) LR.enabled = false;
                        if (anim && anim.enabled) anim.enabled = false;
                        if (skinRender.enabled) skinRender.enabled = false;
                        if (Baloon && Baloon.active) Baloon.SetActive(false);
                        if (myHair && myHair.enabled) myHair.enabled = false;
                        if (myHair2 && myHair2.enabled) myHair2.enabled = false;
                        if (myMegane && myMegane.enabled) myMegane.enabled = false;
                        if (armBand && armBand.enabled) armBand.enabled = false;
                        useLOD = 3;
                        return;
                    }
                    // The mid tier swaps meshes and materials for the same costume numbers as the
                    // near tier's restore (0, 1, 8–10 and 13–23), and only when entering from
                    // another tier.
                    if (distCamera >= 10f && !inPool)
                    {
                        if (myMegane && !myMegane.enabled) myMegane.enabled = true;
                        if (isArmBand && armBand && !armBand.enabled) armBand.enabled = true;
                        if (LR && LR.enabled) LR.enabled = false;
                        if (anim && !anim.enabled) anim.enabled = true;
                        if (!skinRender.enabled) skinRender.enabled = true;
                        if (myHair && !myHair.enabled) myHair.enabled = true;
                        if (myHair2 && !myHair2.enabled) myHair2.enabled = true;
                        // cosNo 0 gets LODMESH with LODFaceMat in slot 0 and costuneMaterials[0]
                        // in slot 1.
                        if (cosNo == 0 && useLOD != 2)
                        {
                            skinRender.sharedMesh = main.LODMESH;
                            Material[] mats = skinRender.sharedMaterials;
                            mats[0] = main.LODFaceMat;
                            mats[1] = main.costuneMaterials[cosNo];
                            skinRender.sharedMaterials = mats;
                        }
                        else if (cosNo >= 8 && cosNo <= 10 || (cosNo >= 13 && cosNo <= 23 || cosNo == 1))
                        {
                            if (useLOD != 2)
                            {
                                skinRender.sharedMesh = main.LODMESH_L;
                                Material[] mats = skinRender.sharedMaterials;
                                mats[0] = main.LODFaceMat;
                                mats[1] = main.costuneMaterials[cosNo];
                                skinRender.sharedMaterials = mats;
                            }
                        }
                        if (skinRender != null) skinRender.quality = SkinQuality.Bone1;
                        useLOD = 2;
                        return;
                    }
                    // Unlike the type-51 branch, the restore of the humanoid mesh and the eye
                    // change are skipped while inPool is set; useLOD then stays as it was, so the
                    // restore runs once the character is out of the pool.
                    if (cosNo == 0 && useLOD != 1 && !inPool)
                    {
                        main.costumeEyeChange(no, cosNo, eyeColor, 1);
                        if (model == 0)
                            skinRender.sharedMesh = main.humanoidMeshes[0];
                        else
                            skinRender.sharedMesh = main.humanoidMeshes2[0];
                    }
                    else if (cosNo >= 8 && cosNo <= 10 || (cosNo >= 13 && cosNo <= 23 || cosNo == 1))
                    {
                        if (useLOD != 1 && !inPool)
                        {
                            main.costumeEyeChange(no, cosNo, eyeColor, 1);
                            if (model == 0)
                                skinRender.sharedMesh = main.humanoidMeshes[1];
                            else
                                skinRender.sharedMesh = main.humanoidMeshes2[1];
                        }
                    }
                    // After any swap, the near tier shows all parts at Bone2 and records useLOD 1.
                    if (skinRender != null) skinRender.quality = SkinQuality.Bone2;
                    if (LR && !LR.enabled) LR.enabled = true;
                    if (!anim.enabled) anim.enabled = true;
                    if (!skinRender.enabled) skinRender.enabled = true;
                    if (myHair && !myHair.enabled) myHair.enabled = true;
                    if (myHair2 && !myHair2.enabled) myHair2.enabled = true;
                    if (myMegane && !myMegane.enabled) myMegane.enabled = true;
                    if (isArmBand && armBand && !armBand.enabled) armBand.enabled = true;
                    if (Baloon && !Baloon.active) Baloon.SetActive(true);
                    if (!inPool) useLOD = 1;
                    return;
                }
            }
        }

    }
}
