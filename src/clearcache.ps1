# Clears the SharePoint configuration cache: each cache folder's XML files go, cache.ini is set to 1.
Stop-Service SPTimerV4
foreach ($ini in Get-ChildItem "$env:ProgramData\Microsoft\SharePoint\Config\*\cache.ini")
{
    Remove-Item "$($ini.DirectoryName)\*.xml"
    Set-Content $ini.FullName "1"
    "Cleared $($ini.DirectoryName)"
}
Start-Service SPTimerV4
