-- The client's first start script: brings the resources up to date from the patch server, then starts filelist.
-- The stand-in servers' addresses, in one place (filelist runs in the same Lua state).
SERVER_HOST = '127.0.0.1'
PATCH_URL = 'http://' .. SERVER_HOST .. ':9101'
GAME_PORT = 9100
SOCKET_KEY = 'YOUR_SOCKET_KEY_'

function main()
  TDDebug.Log('supdate: main')
  local patcher = PatcherUpdate.GetInstance()
  patcher.ServerRootUrl = PATCH_URL
  patcher.InstallComplete = function()
    patcher.Complete = function(ver)
      TDDebug.Log('supdate: resources at version ' .. ver)
      LuaManager.GetInstance():InitFileList()
    end
    patcher:CheckVersions(0)
  end
  patcher:InstallPackage()
end
