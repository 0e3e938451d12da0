@echo off
rem Adds the folder that holds this sample and its map to the Flash Player's trusted
rem locations, so that the viewer opened from disk may read the map beside the sample.
set TRUST=%APPDATA%\Macromedia\Flash Player\#Security\FlashPlayerTrust
if not exist "%TRUST%" mkdir "%TRUST%"
for %%I in ("%~dp0..") do echo %%~fI>> "%TRUST%\ValvaLor.cfg"
