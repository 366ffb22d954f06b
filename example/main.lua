-- The game's Lua side: reaches each wrapped component that the start hands over.
cam.canMove = true
cam.ray = { origin = { x = 0, y = 0, z = 0 }, direction = { x = 0, y = 0, z = -1 } }
print("cam", tostring(cam), "canMove", cam.canMove, "ray z", cam.ray.direction.z)
cam:SetCameraPosition({ x = 40, y = 60, z = 100 })

spinner.speed = 90
spinner:ResetEuler()
print("spinner speed", spinner.speed, "pause", spinner.pause)

role:CombineParts({ part0, part1, part2 }, true)
print("role combined", role.SkinnedAvatarRenderer, "animator", role.HeadAnimator)

guide:SetTargetObj(villa)
print("guide over the villa", guide:IsRaycastLocationValid({ x = 960, y = 540 }, guideCamera),
    "beside it", guide:IsRaycastLocationValid({ x = 10, y = 10 }, guideCamera))

store:OnPurchaseClicked("gold_60", function(id) print("bought", id) end)
print("store purchaseAction set", store.purchaseAction ~= nil)

print("packed", PetTexturePacker.PackTextures(atlas, { tex1, tex2 }, { { x = 16, y = 16 }, { x = 8, y = 8 } }, 64, 64))

local ok, err = pcall(cam.SetCameraPosition, cam)
print("a wrong call", ok, err)
