document.getElementById('plugin').textContent = 'Script served from Example.dll';
